using UnityEngine;
using System;

/// <summary>
/// Ranking screen. It is opened from the stage select or from the mode select, and its back
/// button returns to the screen it came from.
/// </summary>
public class RankingManager : MonoBehaviour
{
	//ステージ選択から来たフラグ
	public static bool stageSelectToRankingFlag;
	//名前入力
	public UIInput uiInput;

	[Serializable]
	public class RankList
	{
		[Serializable]
		public class Rank
		{
		}
	}

	void Start ()
	{
		uiInput.text = SaveData.instance.data.userName;
	}

	//戻る
	private void TouchBackButton()
	{
		if(stageSelectToRankingFlag)
		{
			stageSelectToRankingFlag = false;
			SceneManager2.instance.Load("StageSelect000");
		}
		else
		{
			SceneManager2.instance.Load("ModeSelect");
		}
	}
}
