using UnityEngine;

/// <summary>
/// The heart spent to start a stage: it shrinks away over time seconds, then methodName is sent
/// to the target.
/// </summary>
public class Heart : MonoBehaviour
{
	//アニメーション時間
	public float time = 1;

	private GameObject target;
	private string methodName;
	private float timer;
	private Vector3 startScale;

	public void PlayAnimation(GameObject target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
		timer = 0;
		startScale = transform.localScale;
		gameObject.SetActive(true);
	}

	void Update ()
	{
		if(target == null)
		{
			return;
		}
		timer += Time.deltaTime;
		if(timer < time)
		{
			transform.localScale = startScale * (1 - timer / time);
			return;
		}
		transform.localScale = startScale;
		GameObject sendTarget = target;
		target = null;
		sendTarget.SendMessage(methodName);
	}
}
