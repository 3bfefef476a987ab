using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game's Facebook calls. A Graph request needs a logged-in player; while nobody is logged in
/// (always, with the SDK stand-in, which has no login and no Graph API) a request returns at once
/// and its callback is not called.
/// </summary>
public class FacebookManager
{
	public enum PictureType
	{
		normal,
	}

	public enum Fields
	{
		id,
		scores,
		first_name,
		me,
	}

	/// <summary>
	/// A Graph answer: the recipients of an app request, or the players' scores.
	/// </summary>
	[Serializable]
	public class Result
	{
		public string[] to;
		public Data[] data;

		[Serializable]
		public class Data
		{
			public User user;
			public int score;
		}

		[Serializable]
		public class User
		{
			public string id;
			public string name;
		}
	}

	//ログイン完了時のコールバック
	private static Action<FBResult> loginCompleteCallback;

	public static void LoginCompleteRegister(Action<FBResult> callback)
	{
		loginCompleteCallback += callback;
	}

	/// <summary>
	/// The recipients of the request that had no request from this player yet today; each one
	/// counts once a day.
	/// </summary>
	public static List<string> AppDailyUniqueValidRequestUser(Result result)
	{
		int today = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
		List<string> validList = new List<string>();
		for(int i = 0; i < result.to.Length; i++)
		{
			string key = "AppRequest_" + result.to[i];
			if(string.IsNullOrEmpty(result.to[i]) || PlayerPrefs.GetInt(key, 0) == today)
			{
				continue;
			}
			PlayerPrefs.SetInt(key, today);
			validList.Add(result.to[i]);
		}
		return validList;
	}

	//スコア送信
	public static void PostScore(int score, Action<bool> callback = null)
	{
		if(!FB.IsLoggedIn)
		{
			return;
		}
	}

	//写真取得
	public static void GetPicture(PictureType type, Action<string, FBResult> callback, string[] ids)
	{
		for(int i = 0; i < ids.Length; i++)
		{
			GetPicture(ids[i], type, callback);
		}
	}

	public static void GetPicture(string id, PictureType type, Action<string, FBResult> callback)
	{
		if(!FB.IsLoggedIn)
		{
			return;
		}
	}

	//友達のスコア取得
	public static void GetFriends(int limit, Action<FBResult> callback, params Fields[] fields)
	{
		if(!FB.IsLoggedIn)
		{
			return;
		}
	}
}
