/*
 * Animates a panel open and closed by tweening its local Y scale with iTween between 0.00001 and
 * 1, with openFlag recording which way it was last sent. Init, run from Awake, activates the
 * object, collapses it and hides the listed child objects. Open, Close and the toggle Open2 start
 * tweens whose oncomplete callbacks, OpenTweenFinish and CloseTweenFinish, show or hide those
 * children and send the configured messages to other objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Window : MonoBehaviour
{
	public float openCloseTime;
	public List<GameObject> tweenInvisibleObjects;

	/// <summary>
	/// Each entry names a method to invoke by SendMessage on its object when an open or close tween
	/// finishes; a null or empty name skips that event for that entry.
	/// </summary>
	public List<Window.SendGameObject> sendGameObjects;
	
	[Serializable]
	public class SendGameObject
	{
		public GameObject gameObject;
		public string openCompleteSendMethod;
		public string closeCompleteSendMethod;
	}
	
	/// <summary>
	/// Set when Open or Open2 starts and cleared when Close starts, so it tracks the requested
	/// state rather than whether a tween has finished.
	/// </summary>
	private bool openFlag;
	
	private void Awake()
	{
		Init();
	}
	
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Init()
	{
		if(!this.gameObject.activeSelf) {
			this.gameObject.SetActive(true);
		}
		transform.localScale = new Vector3(1, 0.00001F, 1);
		for (int i = 0; i < tweenInvisibleObjects.Count; i++) {
			tweenInvisibleObjects [i].gameObject.SetActive(false);
		}
	}
	
	public void Open()
	{
		if (openFlag) {
			return;
		}
		
		openFlag = true;
		transform.localScale = new Vector3(1, 0.00001F, 1);
		Hashtable hash = new Hashtable();
		hash.Add("y", 1F);
		hash.Add("time", openCloseTime);
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("oncomplete", "OpenTweenFinish");
		hash.Add("oncompletetarget", this.gameObject);
		iTween.ScaleTo(this.gameObject, hash);
	}
	
	public void Close()
	{
		if (!openFlag) {
			return;
		}
		
		openFlag = false;
		
		Hashtable hash = new Hashtable();
		hash.Add("y", 0.00001F);
		hash.Add("time", openCloseTime);
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("oncomplete", "CloseTweenFinish");
		hash.Add("oncompletetarget", this.gameObject);
		iTween.ScaleTo(this.gameObject, hash);
		// Children are hidden at the start of closing as well as at its end, so they do not show
		// while the panel shrinks.
		for (int i = 0; i < tweenInvisibleObjects.Count; i++) {
			tweenInvisibleObjects [i].gameObject.SetActive(false);
		}
	}

	private void CloseTweenFinish()
	{
		for (int i = 0; i < tweenInvisibleObjects.Count; i++) {
			tweenInvisibleObjects [i].gameObject.SetActive(false);
		}

		for (int i = 0; i < sendGameObjects.Count; i++) {
			if (!string.IsNullOrEmpty(sendGameObjects [i].closeCompleteSendMethod)) {
				sendGameObjects [i].gameObject.SendMessage(sendGameObjects [i].closeCompleteSendMethod);
			}
		}
	}
	
	
	/// <summary>
	/// Acts as a toggle: when already open it closes instead of reopening.
	/// </summary>
	public void Open2()
	{
		if (openFlag) {
			Close();
			return;
		}
		
		openFlag = true;
		transform.localScale = new Vector3(1, 0.00001F, 1);
		Hashtable hash = new Hashtable();
		hash.Add("y", 1F);
		hash.Add("time", openCloseTime);
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("oncomplete", "OpenTweenFinish");
		hash.Add("oncompletetarget", this.gameObject);
		iTween.ScaleTo(this.gameObject, hash);
	}
	
	private void OpenTweenFinish()
	{
		for (int i = 0; i < tweenInvisibleObjects.Count; i++) {
			tweenInvisibleObjects [i].gameObject.SetActive(true);
		}

		for (int i = 0; i < sendGameObjects.Count; i++) {
			if (!string.IsNullOrEmpty(sendGameObjects [i].openCompleteSendMethod)) {
				sendGameObjects [i].gameObject.SendMessage(sendGameObjects [i].openCompleteSendMethod);
			}
		}
	}
}
