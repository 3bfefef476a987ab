using UnityEngine;

/// <summary>
/// Shows the points of a release, then fades them out over a second.
/// </summary>
public class Effect : MonoBehaviour
{
	public UILabel label;

	void Update ()
	{
		if(label.alpha > 0)
		{
			label.alpha -= Time.deltaTime;
		}
	}

	public void TweenEffect(int value)
	{
		label.text = "+" + value;
		label.alpha = 1;
	}
}
