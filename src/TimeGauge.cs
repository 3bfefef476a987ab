using UnityEngine;

/// <summary>
/// Time left for play: it runs down while not stopped, and releases add to it up to maxTime.
/// </summary>
public class TimeGauge : MonoBehaviour
{
	//最大時間
	public float maxTime = 60;
	//残り時間
	public float restTime = 60;
	//停止
	public bool stop;

	void Update ()
	{
		if(stop)
		{
			return;
		}
		restTime -= Time.deltaTime;
		if(restTime < 0)
		{
			restTime = 0;
		}
	}

	public void AddTime(float seconds)
	{
		restTime += seconds;
		if(restTime > maxTime)
		{
			restTime = maxTime;
		}
	}
}
