/*
 * Opens the Title scene through SceneManager2 as soon as it starts.
 */
using UnityEngine;

public class StartManager : MonoBehaviour {
	void Start () {
		SceneManager2.instance.Load("Title");
	}
	
	void Update () {
	}
}
