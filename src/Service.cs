/*
 * Builds and starts JSON requests to the server through JsonManager, passing each field as a name
 * and string value pair. Every method starts its operation; all except InsertUserAction also
 * return it, and InsertUserAction passes no callbacks. The overloads without parameters gather
 * their own arguments from Global, save data or FB.UserId.
 */
using System;
using ObveZa.MonoBehaviour.WWW.Json;

public static class Service {
	public static JsonOperation UpdateUserStatus(Action success, Action failure) {
		// stage is the number of stageStars entries, difficult is the number of difficult entries
		// and star is the total from WorldManager; app_ver is sent as "3".
		return UpdateUserStatus(
			Global.deviceId, Global.country, SaveData.instance.data.userName,
			SaveData.instance.data.stageStars.Count, SaveData.instance.data.playTime,
			SaveData.instance.stageStarsData.difficult.Count, WorldManager.getStageStarsNumAll(), "3",
			success, failure
		);
	}
	/// <summary>
	/// Numeric values go out as strings through ToString; playTime in the invariant culture, so
	/// its decimal separator is a point whatever the device locale.
	/// </summary>
	public static JsonOperation UpdateUserStatus(
		string deviceId, string country, string userName, int stage, double playTime, int difficult, int star, string appVer,
		Action success, Action failure)
	{
		var operation = JsonManager.Create(URL.UpdateUserStatus, success, failure,
				"device_id", deviceId,
				"country_code", country,
				"user_name", userName,
				"user_state01", stage.ToString(),
				"user_state02", playTime.ToString(System.Globalization.CultureInfo.InvariantCulture),
				"user_state03", difficult.ToString(),
				"user_state04", star.ToString(),
				"app_ver", appVer
		);
		operation.Start();
		return operation;
	}
	public static void InsertUserAction(int category) {
		// No callbacks are passed, so the result is not handled here.
		var operation = JsonManager.Create(URL.InsertUserAction,
				"device_id", Global.deviceId,
				"action_category", category.ToString(),
				"app_ver", "3"
		);
		operation.Start();
	}
	public static JsonOperation InsertFacebook(
		string facebookId, string requestId, int int01, int int02, int int03, int int04, int int05,
		string string01, string string02, string string03, string string04, string string05)
	{
		// The five ints and five strings are sent as int01 to int05 and string01 to string05, with
		// the ints turned into strings.
		var operation = JsonManager.Create(URL.InsertFacebook,
				"facebook_id", facebookId,
				"request_id", requestId,
				"int01", int01.ToString(),
				"int02", int02.ToString(),
				"int03", int03.ToString(),
				"int04", int04.ToString(),
				"int05", int05.ToString(),
				"string01", string01,
				"string02", string02,
				"string03", string03,
				"string04", string04,
				"string05", string05
		);
		operation.Start();
		return operation;
	}
	public static JsonOperation UpdateFacebookUser()
	{
		// Sends FB.UserId with an empty request id and null callbacks.
		return UpdateFacebookUser(FB.UserId, string.Empty, null, null);
	}
	public static JsonOperation UpdateFacebookUser(
		string facebookId, string requestId,
		Action success, Action failure)
	{
		var operation = JsonManager.Create(URL.UpdateFacebookUser, success, failure,
				"facebook_id", facebookId,
				"request_id", requestId
		);
		operation.Start();
		return operation;
	}
}
