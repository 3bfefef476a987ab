using UnityEngine;
using System;

/// <summary>
/// Button that invites friends with a Facebook app request. The registered callback gets the
/// answer of each request.
/// </summary>
public class FacebookAppRequestButton : MonoBehaviour
{
	//リクエスト完了時のコールバック
	private static Action<FBResult> callbackUnique;

	public static void CallbackUniqueRegister(Action<FBResult> callback)
	{
		callbackUnique = callback;
	}
}
