using UnityEngine;

/// <summary>
/// Copies one label's text into another every frame, keeping the two in step.
/// </summary>
public class InputName : MonoBehaviour {

	public UILabel textMesh;
	public UILabel uiLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		UpdateInput();
	}

	void UpdateInput()
	{
		textMesh.text = uiLabel.text;
	}
}
