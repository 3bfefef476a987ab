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

	// Use this for initialization
	void Start()
	{
	}

	public void Init()
	{
		InitStageIndex();
		InitLock();
	}

	void Update()
	{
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

		if (stageIndex < 10)
		{
			num3.gameObject.SetActive(false);
			num2.gameObject.SetActive(false);
			num1.transform.localPosition = new Vector3(0f, num1.transform.localPosition.y, num1.transform.localPosition.z);
		}
		else if (stageIndex < 100)
		{
			num3.gameObject.SetActive(false);
			num2.transform.localPosition = new Vector3(-12f, num1.transform.localPosition.y, num1.transform.localPosition.z);
			num1.transform.localPosition = new Vector3(12f, num1.transform.localPosition.y, num1.transform.localPosition.z);
		}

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

		if (unlockFlag)
		{
			if (lockIcon.activeSelf)
			{
				lockIcon.SetActive(false);
			}
			if (WorldManager.worldMode == WorldManager.Mode.Difficult)
			{
				if (clearFlag)
				{
					sprite.spriteName = "frame_6_6";
				}
				else
				{
					sprite.spriteName = "frame_6_5";
				}
			}
			TouchMessage touchMessage = GetComponent<TouchMessage>();
			if (touchMessage.sendObjects.Count <= 0)
			{
				touchMessage.sendObjects.Add(new TouchMessage.SendObject());
			}
			touchMessage.sendObjects[0].sendObject = gameObject;
			touchMessage.sendObjects[0].methodName = "LoadStage";
		}
		else
		{
			if (!lockIcon.activeSelf)
			{
				lockIcon.SetActive(true);
			}
			sprite.color = new Color(0f, 0f, 0f, 1f);
			num1.gameObject.SetActive(false);
			num2.gameObject.SetActive(false);
			num3.gameObject.SetActive(false);
			Destroy(GetComponent<TouchMessage>());
		}
	}
}
