using UnityEngine;

/// <summary>
/// Holds the labels, the icon and the present values for one reward entry. It has no logic of its
/// own.
/// </summary>
public class RewardIndex : MonoBehaviour {
	public UILabel getCountLabel;
	public UILabel getRankLabel;
	public UILabel itemNameLabel;
	public UISprite icon;
	public int id;

	public int presentType;
	public int elementVolume;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
