using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button. On a tap (NGUI sends OnClick) it sends each entry's method to its object, then loads
/// the next scene when one is set. onClickFlag off makes the tap do nothing.
/// </summary>
public class TouchMessage : MonoBehaviour {

	[Serializable]
	public class SendObject {
		public GameObject sendObject;
		public string methodName;
		/// <summary>
		/// Sent as the method's argument; empty sends none.
		/// </summary>
		public string stringParam;
	}

	public List<TouchMessage.SendObject> sendObjects = new List<TouchMessage.SendObject>();
	public bool onClickFlag = true;
	public string nextSceneName;
	/// <summary>
	/// Reloads the scene that is open now, in place of nextSceneName.
	/// </summary>
	public bool nextSceneSame;

	void OnClick () {
		if(!onClickFlag) {
			return;
		}

		for(int i = 0; i < sendObjects.Count; i++) {
			if(sendObjects[i].sendObject == null) {
				continue;
			}
			if(string.IsNullOrEmpty(sendObjects[i].stringParam)) {
				sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName, SendMessageOptions.DontRequireReceiver);
			} else {
				sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName, sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
			}
		}

		if(nextSceneSame) {
			SceneManager2.instance.Load(Application.loadedLevelName);
		} else if(!string.IsNullOrEmpty(nextSceneName)) {
			SceneManager2.instance.Load(nextSceneName);
		}
	}
}
