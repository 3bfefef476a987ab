using System;
using UnityEngine;

/// <summary>
/// A call kept for later: Send sends methodName to gameObject, with param as the argument unless
/// it is empty.
/// </summary>
[Serializable]
public class CallMethod {

	public GameObject gameObject;
	public string methodName;
	public string param;

	public CallMethod(GameObject gameObject, string methodName) : this(gameObject, methodName, string.Empty) {
	}

	public CallMethod(GameObject gameObject, string methodName, string param) {
		this.gameObject = gameObject;
		this.methodName = methodName;
		this.param = param;
	}

	public void Send () {
		if(string.IsNullOrEmpty(param)) {
			gameObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
		} else {
			gameObject.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
		}
	}
}
