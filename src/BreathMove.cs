using UnityEngine;

/// <summary>
/// Breathing motion: the object sways around its start rotation, by up to rotMoveRadius degrees
/// on each axis, once every cycleTime seconds.
/// </summary>
public class BreathMove : MonoBehaviour
{
	//回転の振れ幅
	public Vector3 rotMoveRadius;
	//一往復の時間
	public float cycleTime = 1;

	private Vector3 startAngles;
	private float timer;

	void Start ()
	{
		startAngles = transform.localRotation.eulerAngles;
	}

	void Update ()
	{
		timer += Time.deltaTime;
		Vector3 angles = startAngles + rotMoveRadius * (float)System.Math.Sin(timer / cycleTime * System.Math.PI * 2);
		transform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
	}
}
