/*
 * Shows one bonus-stage button on the stage-select screen. Its number comes from the GameObject's
 * name and is drawn with up to three digit sprites. Whether it is shown, locked or tappable
 * depends on the bonus stage total and on the player's total star count compared with fixed
 * thresholds. Start does nothing, so Init must be called to set it up. When unlocked, the attached
 * TouchMessage is pointed at LoadStage, which switches WorldManager into bonus mode, sets the
 * stage, looks up the star cost and opens the StageSelectManager bonus window.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusStageIcon : MonoBehaviour
{
    private int stageIndex;
    public UISprite num1, num2, num3;
    public UISprite sprite;
    public GameObject lockIcon;
    private bool clearFlag = false;
    public bool unlockFlag { get; private set; }
    public GameObject lockObject;

    /// <summary>
    /// Star cost per bonus stage, indexed by stage number minus one; both tables hold 21 entries.
    /// </summary>
    public static readonly int[] BonusStageStar = new int[] { 9, 9, 10, 10, 11, 11, 12, 12, 13, 13, 14, 14, 16, 16, 14, 13, 16, 16, 18, 18, 18 };
    /// <summary>
    /// Total stars needed per bonus stage: stage n unlocks once GetStageStarsCount() reaches entry
    /// n-1, and is hidden while the count is below entry n-2. With 10 stars, stages 1 and 2 (3 and
    /// 7) are open, stage 3 (12) shows locked, and stage 4 is hidden.
    /// </summary>
    public static readonly int[] BonusStageStage = new int[] { 3, 7, 12, 18, 24, 31, 39, 47, 55, 64, 71, 79, 87, 97, 110, 128, 143, 161, 184, 203, 222 };

    /// <summary>
    /// Shared by every icon; set by LoadStage and copied into the TouchMessage string parameter.
    /// </summary>
    public static int star = 0;

    // Use this for initialization
    void Start()
    {
    }

    public void Init()
    {
        // InitStageIndex must run first because InitLock reads stageIndex.
        InitStageIndex();
        InitLock();
    }



    void Update()
    {
    }

    private void LoadStage()
    {
        WorldManager.worldMode = WorldManager.Mode.Bonus;
        WorldManager.SetStageNumber(stageIndex);

        // The cost comes from BonusStageData.stageNumber, e.g. stage number 3 costs 10 stars.
        star = BonusStageStar[BonusStageData.stageNumber - 1];

        StageSelectManager stageSelectManager = (StageSelectManager)FindObjectOfType(typeof(StageSelectManager));
        stageSelectManager.bonusLabel1.text = "を" + star + "つ消費します。";
        stageSelectManager.bonusLabel2.text = "クリアするとアイテムが貰えるよ！！";
        stageSelectManager.OpenBonusWindow(clearFlag);
    }

    private void InitStageIndex()
    {
        // The GameObject name must be a plain integer such as "12"; int.Parse throws otherwise.
        stageIndex = int.Parse(gameObject.name);
        if (stageIndex > WorldManager.GetStageTotalBonus())
        {
            gameObject.SetActive(false);
            return;
        }

        // One digit is centred at x 0, two digits sit at -12 and 12, and three digits keep their
        // prefab positions.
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

        // Digits are split by place value, e.g. 123 gives num_1, num_2, num_3; hidden sprites
        // still get a name.
        num3.spriteName = "num_" + (((stageIndex / 100) % 10));
        num2.spriteName = "num_" + (((stageIndex / 10) % 10));
        num1.spriteName = "num_" + (((stageIndex / 1) % 10));
    }

    private void InitLock()
    {
        List<int> stageStars = WorldManager.GetStageStars();
        int stageStarsCount = WorldManager.GetStageStarsCount();
        string world_name = WorldManager.GetStageName();

        unlockFlag = stageIndex == 1;
        if ((stageIndex - 1 - 1) >= 0 && (stageIndex - 1 - 1) < stageStarsCount)
        {
            unlockFlag = stageStars[stageIndex - 1 - 1] > 0;
        }

        unlockFlag = false;
        if (BonusStageStage[stageIndex - 1] <= stageStarsCount)
        {
            unlockFlag = true;
        }

        if (stageIndex > 1)
        {
            if (BonusStageStage[stageIndex - 2] > stageStarsCount)
            {
                gameObject.SetActive(false);
            }
        }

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
            // Slot 0 is created if missing, so a tap always reaches LoadStage on this icon.
            if (touchMessage.sendObjects.Count <= 0)
            {
                touchMessage.sendObjects.Add(new TouchMessage.SendObject());
            }
            touchMessage.sendObjects[0].sendObject = gameObject;
            touchMessage.sendObjects[0].methodName = "LoadStage";
            touchMessage.sendObjects[0].stringParam = star.ToString();
            ObveZa.Android.Analytics.AnalyticsButton analyticsButton = gameObject.AddComponent<ObveZa.Android.Analytics.AnalyticsButton>();
            // The label is the world name plus a three-digit index, e.g. stage 7 becomes the name
            // followed by "007".
            analyticsButton.label = world_name + stageIndex.ToString("000");
            analyticsButton.category = "StageSelect";
            analyticsButton.action = "Click";
        }
        else
        {
            if (!lockIcon.activeSelf)
            {
                lockIcon.SetActive(true);
            }
            // Locked icons become a black silhouette with no digits, and removing TouchMessage
            // makes taps do nothing.
            sprite.color = new Color(0f, 0f, 0f, 1f);
            num1.gameObject.SetActive(false);
            num2.gameObject.SetActive(false);
            num3.gameObject.SetActive(false);
            Destroy(GetComponent<TouchMessage>());
        }

        if (clearFlag)
        {
            if (!lockObject.activeSelf)
            {
                lockObject.SetActive(true);
            }
        }
        else
        {
            if (lockObject.activeSelf)
            {
                lockObject.SetActive(false);
            }
        }
    }
}
