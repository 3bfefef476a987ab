using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Button of one stage on the stage select. Its number comes from its name ("001"...); it is open
/// when it is the first stage or the stage before it has stars, and a tap on an open icon opens
/// the ready window for the stage.
/// </summary>
public class StageIcon : MonoBehaviour
{
	public int stageIndex { get; private set; }
	public UISprite num1, num2, num3;
	public UISprite sprite;
	public GameObject lockIcon;
	//星（獲得数だけ表示）
	public List<GameObject> stars;
	public UISprite friendicon;
	public UISprite friendframe;
	//フェイスブックの写真
	public Renderer facebookIcon;
	private bool clearFlag = false;

	public void Init()
	{
		InitStageIndex();
		InitLock();
	}

	private void LoadStage()
	{
		WorldManager.SetStageNumber(stageIndex);

		StageSelectManager stageSelectManager = (StageSelectManager)FindObjectOfType(typeof(StageSelectManager));
		stageSelectManager.OpenReadyWindow(clearFlag);
	}

	public void SetFacebookIcon(Texture2D texture)
	{
		facebookIcon.material.mainTexture = texture;
		facebookIcon.gameObject.SetActive(true);
	}

	private void InitStageIndex()
	{
		stageIndex = int.Parse(gameObject.name);
		if (stageIndex > WorldManager.GetStageTotal())
		{
			gameObject.SetActive(false);
			return;
		}

		// Leading zeros are not shown.
		num3.gameObject.SetActive(stageIndex >= 100);
		num2.gameObject.SetActive(stageIndex >= 10);

		num3.spriteName = "num_" + (((stageIndex / 100) % 10));
		num2.spriteName = "num_" + (((stageIndex / 10) % 10));
		num1.spriteName = "num_" + (((stageIndex / 1) % 10));
	}

	private void InitLock()
	{
		List<int> stageStars = WorldManager.GetStageStars();
		int stageStarsCount = WorldManager.GetStageStarsCount();

		bool unlockFlag = stageIndex == 1;
		if ((stageIndex - 1 - 1) >= 0 && (stageIndex - 1 - 1) < stageStarsCount)
		{
			unlockFlag = stageStars[stageIndex - 1 - 1] > 0;
		}
		int star = stageIndex - 1 < stageStarsCount ? stageStars[stageIndex - 1] : 0;
		clearFlag = star > 0;
		for (int i = 0; i < stars.Count; ++i)
		{
			stars[i].SetActive(i < star);
		}
		friendicon.gameObject.SetActive(false);
		friendframe.gameObject.SetActive(false);
		facebookIcon.gameObject.SetActive(false);

		lockIcon.SetActive(!unlockFlag);
		if (unlockFlag)
		{
			if (WorldManager.worldMode == WorldManager.Mode.Difficult)
			{
				sprite.spriteName = clearFlag ? "frame_6_6" : "frame_6_5";
			}
			TouchMessage.SendObject sendObject = new TouchMessage.SendObject();
			sendObject.sendObject = gameObject;
			sendObject.methodName = "LoadStage";
			GetComponent<TouchMessage>().sendObjects = new List<TouchMessage.SendObject> { sendObject };
		}
		else
		{
			sprite.color = new Color(0f, 0f, 0f, 1f);
			num1.gameObject.SetActive(false);
			num2.gameObject.SetActive(false);
			num3.gameObject.SetActive(false);
			Destroy(GetComponent<TouchMessage>());
		}
	}
}
