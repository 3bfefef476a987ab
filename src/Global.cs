using UnityEngine;

/// <summary>
/// Values the whole game shares. SaveData fills the device values at start, SceneManager sets
/// scene, and MainManager updates deviceId and invitationFlag from the server's answer.
/// </summary>
public static class Global {

	public static string country;
	public static string deviceId;
	public static bool invitationFlag;
	public static string macaddress;

	public static MonoBehaviour mono;
	public static SceneManager scene;
}
