// Stand-in for the DirectTap ad plug-in's icon slot: it prints what it was asked and shows nothing.
using UnityEngine;

public class DirectTapIconTarget : MonoBehaviour
{
	public void Create()
	{
		Debug.Log("DirectTapIconTarget.Create " + name);
	}
}
