// Stand-in for the Aster ad plug-in's icon slot: it prints what it was asked and shows nothing.
using UnityEngine;

public class AsterTarget : MonoBehaviour
{
	public void Create()
	{
		Debug.Log("AsterTarget.Create " + name);
	}
}
