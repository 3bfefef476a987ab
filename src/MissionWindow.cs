using UnityEngine;

/// <summary>
/// Window shown at the start of a stage; it closes by itself after openTime seconds.
/// </summary>
public class MissionWindow : MonoBehaviour
{
	//表示時間
	public float openTime = 2;

	private float timer;

	void Update ()
	{
		timer -= Time.deltaTime;
		if(timer <= 0)
		{
			gameObject.SetActive(false);
		}
	}

	public void Open()
	{
		timer = openTime;
		gameObject.SetActive(true);
	}
}
