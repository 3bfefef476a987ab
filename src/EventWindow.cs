/*
 * Shows a scrollable list of stage buttons: one per weekday, one for Saturday and Sunday, and an
 * event button. Each is unlocked only on its day or during the event period. InitEventButton first
 * shows or hides the buttons from an ad flag entry, then starts CheckEvent. That request fetches
 * the event's periods and then the server clock, and the two together decide whether the event
 * button is shown and whether it can be played. OpenEventWindow fetches the server clock again and
 * fills in each button's remaining-time label before the window opens. Every show or hide goes
 * through SetWeekActive, which keeps buttonList ordered and lays out the scroll panel again.
 */
using System;
using System.Collections.Generic;
using ObveZa;
using ObveZa.MonoBehaviour.UI;
using ObveZa.MonoBehaviour.UI.Base;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;

/// <summary>
/// Event Window.
/// </summary>
public class EventWindow : MonoBehaviour
{
    #region Member (Serializable)

    /// <summary>
    /// Server clock as strings. The code reads dt_y, dt_M, dt_d and dt_h with int.Parse wherever it
    /// uses them, so a missing or non-numeric value throws at that point and not when the JSON is
    /// read.
    /// </summary>
    [Serializable]
    public class ServerDateTime
    {
        public string dt_y;
        public string dt_M;
        public string dt_d;
        public string dt_h;
        public string dt_m;
        public string dt_s;
    }

    #endregion

    #region Constant & Static

    /// <summary>
    /// Button height.
    /// </summary>
    private const float buttonHeight = 80f;

    /// <summary>
    /// In UpdateButtonLayout the clip area grows by one row per extra button, up to one less than
    /// this count; longer lists scroll instead of growing.
    /// </summary>
    private const int buttonClippingButtonCount = 4;

    #endregion

    #region Serialize Field

    /// <summary>
    /// The event window.
    /// </summary>
    public MessageWindow eventWindow;

    public UISprite eventWorldButtonSprite;

    public UISprite eventWindowLogoSprite;

    public GameObject saturdaySundayButton;

    public GameObject mondayButton;

    public GameObject tuesdayButton;

    public GameObject wednesdayButton;

    public GameObject thursdayButton;

    public GameObject fridayButton;

    public GameObject event1Button;

    public GameObject eventWorldButton;

    public GameObject lockSprite;

    public GameObject rankingButton;

    public UIPanel draggablePanel;

    public UIDragPanelContents dragFillter;

    #endregion

    #region Field

    /// <summary>
    /// Default clip range.
    /// </summary>
    private Vector4 defaultClipRange;

    /// <summary>
    /// Default drag fillter scale.
    /// </summary>
    private Vector3 defaultDragFillterScale;

    /// <summary>
    /// Event button list.
    /// </summary>
    private List<GameObject> buttonList = new List<GameObject>();

    /// <summary>
    /// Top button position.
    /// </summary>
    private readonly Vector3 topButtonPosition = new Vector3(0f, 110f, -50f);

    /// <summary>
    /// Set by whichever of LoadWebDateTimeSuccess or LoadWebDateTimeSuccess2 runs last.
    /// InitEventButtonDate, CheckEventBetween and CheckEventDispBetween all read it.
    /// </summary>
    private EventWindow.ServerDateTime serverDateTime;

    /// <summary>
    /// Either the sentinel "non" written by SetEventNon, or a server string whose characters 0–1,
    /// 3–4 and 6–7 are parsed as month, day and hour. It starts empty; InitEventButtonDate never
    /// parses it then, because eventOpenFlag is still false.
    /// </summary>
    private string eventEndTime = string.Empty;

    private string eventStartTime = string.Empty;

    /// <summary>
    /// The display period (eventDisp*) decides whether the event button is shown at all. The plain
    /// start and end times decide whether it is playable, so a shown button can still be locked.
    /// </summary>
    private string eventDispEndTime = string.Empty;

    private string eventDispStartTime = string.Empty;

    /// <summary>
    /// Used for the window-opening clock request. operationCheckEventDate is a separate field, so
    /// the event check's clock request can be in flight at the same time without replacing this
    /// one.
    /// </summary>
    private JsonOperation operation;

    /// <summary>
    /// The ad flag entry read once in InitEventButton. Its state01–state06 fields switch the day
    /// buttons, and its percentage field switches the event world button.
    /// </summary>
    private MainManager.AdList.Ad adFlag;

    /// <summary>
    /// Static, so SaveUserEventData can run without an EventWindow instance. Each call replaces the
    /// operation held from the one before.
    /// </summary>
    private static JsonOperation eventScoreOperation;

    private JsonOperation operationCheckEvent;

    private JsonOperation operationCheckEventDate;

    /// <summary>
    /// Result of CheckEventBetween. It stays false until the event check's clock request succeeds,
    /// so until then the event button is drawn locked.
    /// </summary>
    private bool eventOpenFlag;

    #endregion

    #region Unity Event

    /// <summary>
    /// Layout defaults are captured and the event check is started once, when the component first
    /// runs.
    /// </summary>
    private void Start()
    {
        InitEventButton();
    }

    private void Update()
    {
    }

    private void OnClick()
    {
    }

    #endregion

    #region Initialize

    /// <summary>
    /// Inits the event button.
    /// </summary>
    private void InitEventButton()
    {
        // Must be read before any SetWeekActive call, because UpdateButtonLayout adds offsets to
        // these captured values. Capturing them later would stack the offsets onto an
        // already-grown panel.
        this.defaultClipRange = this.draggablePanel.clipRange;
        this.defaultDragFillterScale = this.dragFillter.transform.localScale;

        // A null entry means no day buttons are offered at all, and the event button is hidden
        // too.
        this.adFlag = MainManager.instance.GetAdFlag(21);
        if (this.adFlag != null)
        {
            // Any nonzero state enables the button. Each call also appends the button to
            // buttonList, so their order here sets the list order.
            this.SetWeekActive(this.mondayButton, this.adFlag.state01 == 0 ? false : true);
            this.SetWeekActive(this.tuesdayButton, this.adFlag.state02 == 0 ? false : true);
            this.SetWeekActive(this.wednesdayButton, this.adFlag.state03 == 0 ? false : true);
            this.SetWeekActive(this.thursdayButton, this.adFlag.state04 == 0 ? false : true);
            this.SetWeekActive(this.fridayButton, this.adFlag.state05 == 0 ? false : true);
            this.SetWeekActive(this.saturdaySundayButton, this.adFlag.state06 == 0 && this.adFlag.state06 == 0 ? false : true);
        }
        else
        {
            this.SetWeekActive(this.mondayButton, false);
            this.SetWeekActive(this.tuesdayButton, false);
            this.SetWeekActive(this.wednesdayButton, false);
            this.SetWeekActive(this.thursdayButton, false);
            this.SetWeekActive(this.fridayButton, false);
            this.SetWeekActive(this.saturdaySundayButton, false);
            // Only this branch hides the event button up front. When the flag exists, its
            // visibility is left to CheckEvent's callbacks.
            this.SetWeekActive(this.event1Button, false);
        }

        // Only "JP" gets Japanese titles; every other country value falls through to English.
        if (Global.country == "JP")
        {
            this.saturdaySundayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "土曜・日曜限定ステージ！";
            this.mondayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "月曜限定ステージ！";
            this.tuesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "火曜限定ステージ！";
            this.wednesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "水曜限定ステージ！";
            this.thursdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "木曜限定ステージ！";
            this.fridayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "金曜限定ステージ！";
        }
        else
        {
            this.saturdaySundayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Saturday And Sunday Stage!";
            this.mondayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Monday Stage!";
            this.tuesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Tuesday Stage!";
            this.wednesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Wednesday Stage!";
            this.thursdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Thursday Stage!";
            this.fridayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Friday Stage!";
        }

        // Only a percentage of exactly 1 offers the event world button. It is unlocked once the
        // player has stars for at least 14 stages; below that it is blacked out, its collider is
        // disabled and the lock sprite is shown.
        if (this.adFlag != null && this.adFlag.percentage == 1)
        {
            if (SaveData.instance.data.stageStars.Count >= 14)
            {
                this.eventWorldButtonSprite.spriteName = "stage_icon_3";
                this.eventWindowLogoSprite.spriteName = "event";
            }
            else
            {
                this.eventWorldButtonSprite.spriteName = "frame_9_2";
                this.eventWorldButtonSprite.color = Color.black;
                this.eventWorldButtonSprite.GetComponent<BoxCollider>().enabled = false;
                this.lockSprite.SetActive(true);
            }
        }
        else
        {
            this.eventWorldButtonSprite.gameObject.SetActive(false);
            this.lockSprite.gameObject.SetActive(false);
        }

        // Asynchronous; the event button's state is set later in CheckEventSuccess or
        // LoadWebDateTimeSuccess2.
        this.CheckEvent();

        // The ranking button is shown only in Event1 world mode, and SetActive is called only when
        // that state actually changes.
        bool enableRanking = WorldManager.worldMode == WorldManager.Mode.Event1;
        if (this.rankingButton.activeSelf != enableRanking)
        {
            this.rankingButton.SetActive(enableRanking);
        }
    }

    private void InitEventButtonDate()
    {
        // Only the server's calendar date is used to pick the day; the hour is used only for the
        // remaining-time text.
        DateTime date = new DateTime(int.Parse(this.serverDateTime.dt_y), int.Parse(this.serverDateTime.dt_M), int.Parse(this.serverDateTime.dt_d));
        // The Saturday/Sunday button is handled in two blocks. This one covers Sunday, counting
        // down to midnight: at hour 10, 24 − 10 = 14 hours left.
        if (date.DayOfWeek == DayOfWeek.Sunday)
        {
            if (Global.country == "JP")
            {
                this.saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(this.serverDateTime.dt_h)) + "時間";
            }
            else
            {
                this.saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(this.serverDateTime.dt_h)) + " hours left";
            }
            this.saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            this.saturdaySundayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else if (date.DayOfWeek != DayOfWeek.Saturday)
        {
            this.saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            this.saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            this.saturdaySundayButton.GetComponent<BoxCollider>().enabled = false;
            // Hiding removes the button from buttonList and lays the list out again. The
            // matching-day branches never call SetWeekActive, so a button that the ad flag hid
            // stays hidden even on its day.
            this.SetWeekActive(saturdaySundayButton, false);
        }

        // Each weekday follows the same pattern. On its day it gets a hours-to-midnight label, the
        // open frame sprite and an enabled collider; on any other day it gets the lock sprite, an
        // empty label and a disabled collider, and is hidden.
        if (date.DayOfWeek == DayOfWeek.Monday)
        {
            if (Global.country == "JP")
            {
                this.mondayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(this.serverDateTime.dt_h)) + "時間";
            }
            else
            {
                this.mondayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(this.serverDateTime.dt_h)) + " hours left";
            }
            this.mondayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            this.mondayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            this.mondayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            this.mondayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            this.mondayButton.GetComponent<BoxCollider>().enabled = false;
            this.SetWeekActive(mondayButton, false);
        }

        if (date.DayOfWeek == DayOfWeek.Tuesday)
        {
            if (Global.country == "JP")
            {
                this.tuesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(this.serverDateTime.dt_h)) + "時間";
            }
            else
            {
                this.tuesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(this.serverDateTime.dt_h)) + " hours left";
            }
            this.tuesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            this.tuesdayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            this.tuesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            this.tuesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            this.tuesdayButton.GetComponent<BoxCollider>().enabled = false;
            this.SetWeekActive(tuesdayButton, false);
        }

        if (date.DayOfWeek == DayOfWeek.Wednesday)
        {
            if (Global.country == "JP")
            {
                this.wednesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(this.serverDateTime.dt_h)) + "時間";
            }
            else
            {
                this.wednesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(this.serverDateTime.dt_h)) + " hours left";
            }
            this.wednesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            this.wednesdayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            this.wednesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            this.wednesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            this.wednesdayButton.GetComponent<BoxCollider>().enabled = false;
            this.SetWeekActive(wednesdayButton, false);
        }

        if (date.DayOfWeek == DayOfWeek.Thursday)
        {
            if (Global.country == "JP")
            {
                this.thursdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(this.serverDateTime.dt_h)) + "時間";
            }
            else
            {
                this.thursdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(this.serverDateTime.dt_h)) + " hours left";
            }
            this.thursdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            this.thursdayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            this.thursdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            this.thursdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            this.thursdayButton.GetComponent<BoxCollider>().enabled = false;
            this.SetWeekActive(thursdayButton, false);
        }

        if (date.DayOfWeek == DayOfWeek.Friday)
        {
            if (Global.country == "JP")
            {
                this.fridayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(this.serverDateTime.dt_h)) + "時間";
            }
            else
            {
                this.fridayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(this.serverDateTime.dt_h)) + " hours left";
            }
            this.fridayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            this.fridayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            this.fridayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            this.fridayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            this.fridayButton.GetComponent<BoxCollider>().enabled = false;
            this.SetWeekActive(fridayButton, false);
        }

        // On Saturday the count runs to the end of Sunday, so 48 hours is used: at hour 10, 48 −
        // 10 = 38 hours left.
        if (date.DayOfWeek == DayOfWeek.Saturday)
        {
            if (Global.country == "JP")
            {
                this.saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (48 - int.Parse(this.serverDateTime.dt_h)) + "時間";
            }
            else
            {
                this.saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (48 - int.Parse(this.serverDateTime.dt_h)) + " hours left";
            }
            this.saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            this.saturdaySundayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else if (date.DayOfWeek != DayOfWeek.Sunday)
        {
            this.saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            this.saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            this.saturdaySundayButton.GetComponent<BoxCollider>().enabled = false;
            this.SetWeekActive(saturdaySundayButton, false);
        }

        // Both conditions are needed. "non" means there is no event, and eventOpenFlag is true
        // only inside the playable period, so a button shown during the display period outside it
        // falls to the locked branch.
        if (this.eventEndTime != "non" && this.eventOpenFlag)
        {
            int eventEndMonth = int.Parse(this.eventEndTime.Substring(0, 2));
            int eventEndDay   = int.Parse(this.eventEndTime.Substring(3, 2));
            int eventEndHour  = int.Parse(this.eventEndTime.Substring(6, 2));

            // The end date takes the server's current year, since the event string carries only
            // month, day and hour.
            DateTime eventEndDate = new DateTime(int.Parse(this.serverDateTime.dt_y), eventEndMonth, eventEndDay);
            TimeSpan subDate      = eventEndDate - date;
            int daysLeft          = subDate.Days;
            // Whole days to the end date times 24, plus the end hour, minus the current hour.
            // Example: end three days away at hour 12, now hour 20 gives 72 + 12 − 20 = 64.
            int timeLeft          = daysLeft * 24 + eventEndHour - int.Parse(this.serverDateTime.dt_h);

            string unitText = Global.country == "JP" ? "時間" : " hours left";

            // Twenty-four hours or more is shown in days, using daysLeft, so 64 hours reads as 3
            // days. Under 24 it stays in hours: ending today at 18 when it is now 15 shows 3
            // hours.
            if (timeLeft >= 24)
            {
                unitText = Global.country == "JP" ? "日" : " days left";
                timeLeft = daysLeft;
            }

            if (Global.country == "JP")
            {
                this.event1Button.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + timeLeft + unitText;
            }
            else
            {
                this.event1Button.transform.FindChild("Date").GetComponent<UILabel>().text = timeLeft + unitText;
            }

            this.event1Button.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            this.event1Button.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            this.event1Button.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            this.event1Button.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            this.event1Button.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Sets the week active.
    /// </summary>
    /// <param name="weekObject">Week object.</param>
    /// <param name="activeFlag">Active flag.</param>
    private void SetWeekActive(GameObject weekObject, bool activeFlag)
    {
        // Showing a button first removes it from buttonList so it is never listed twice. A button
        // whose GameObject is named "EventButton" then goes to the front; any other is appended.
        // Example: enabling Monday, then Friday, then that button gives [EventButton, Monday,
        // Friday]. Hiding only removes the button. Either way the layout is recomputed at once.
        if (activeFlag == true)
        {
            if (weekObject.activeSelf == false)
            {
                weekObject.SetActive(activeFlag);
            }

            this.buttonList.Remove(weekObject);
            if (weekObject.name == "EventButton")
            {
                this.buttonList.Insert(0, weekObject);
            }
            else
            {
                this.buttonList.Add(weekObject);
            }
        }
        else
        {
            if (weekObject.activeSelf == true)
            {
                weekObject.SetActive(activeFlag);
            }

            this.buttonList.Remove(weekObject);
        }
        this.UpdateButtonLayout();
    }

    /// <summary>
    /// Updates the button layout.
    /// </summary>
    private void UpdateButtonLayout()
    {
        // Button i is placed 80 units below button i − 1, starting at y 110; the third button (i =
        // 2) sits at y −50.
        for (int i = 0; i < this.buttonList.Count; ++i)
        {
            this.buttonList[i].transform.localPosition = this.topButtonPosition + (Vector3.down * i * buttonHeight);
        }

        // The visible area grows by one button height per extra button, up to three extra: the
        // growth is min(count − 1, 3) × 80. The center moves down by half that so the top edge
        // stays put. With 2 buttons the height grows by 80 and the center drops by 40; with 6, the
        // height grows by 240 and the center drops by 120. An empty list gives −1, so the area
        // shrinks by 80.
        this.draggablePanel.clipRange = new Vector4(
            defaultClipRange.x,
            defaultClipRange.y - (buttonHeight * ((this.buttonList.Count - 1 >= buttonClippingButtonCount) ? (buttonClippingButtonCount - 1) : (this.buttonList.Count - 1)) * 0.5f),
            defaultClipRange.z,
            defaultClipRange.w + (buttonHeight * ((this.buttonList.Count - 1 >= buttonClippingButtonCount) ? (buttonClippingButtonCount - 1) : (this.buttonList.Count - 1)))
        );

        // The drag area grows with every extra button, with no cap, so the full list can be
        // dragged through the capped clip area.
        this.dragFillter.transform.localScale = this.defaultDragFillterScale + (Vector3.up * (this.buttonList.Count - 1) * buttonHeight);
    }

    #endregion

    /// <summary>
    /// The window is opened only from the clock callback, after the date labels are filled.
    /// </summary>
    private void OpenEventWindow()
    {
        this.LoadWebDateTime();
    }

    private void LoadWebDateTime()
    {
        this.operation = JsonManager.Create(URL.LoadDateTime, this.LoadWebDateTimeSuccess, this.LoadWebDateTimeFailure, "device_id", Global.deviceId);
        this.operation.Start();
    }

    private void LoadWebDateTimeSuccess()
    {
        // A null parse returns without opening the window. The failure callback also does nothing,
        // so the window stays closed if the clock cannot be fetched.
        if (this.operation.GetJson<ServerDateTime>() == null)
        {
            return;
        }
        this.serverDateTime = this.operation.GetJson<ServerDateTime>();

        this.InitEventButtonDate();

        // Set only after InitEventButtonDate, so the window never shows labels still waiting for
        // the server time.
        this.eventWindow.openFlag = true;
    }

    private void LoadWebDateTimeFailure()
    {
    }

    /// <summary>
    /// Sends the star count as user_value04 with the other values set to "0", plus the device's
    /// local time formatted as yyyy-MM-dd HH:mm:ss. No failure callback is passed.
    /// </summary>
    public static void SaveUserEventData(int starNum)
    {
        eventScoreOperation = JsonManager.Create(URL.InsertEventUserScore,
                                                               SaveUserEventDataSuccess,
                                                               "device_id", Global.deviceId,
                                                               "user_value01", "0",
                                                               "user_value02", "0",
                                                               "user_value03", "0",
                                                               "user_value04", starNum.ToString(),
                                                               "user_value05", "0",
                                                               "login_datetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                                                              );
        eventScoreOperation.Start();
    }

    private static void SaveUserEventDataSuccess()
    {
    }

    public void CheckEvent()
    {
        // Starts the first of two chained requests. On success it goes to the server clock request
        // LoadWebDateTime2; a failure or empty result ends in SetEventNon.
        this.operationCheckEvent = JsonManager.Create(URL.LoadCurrentEvent, this.CheckEventSuccess, this.CheckEventFailure, "device_id", Global.deviceId);
        this.operationCheckEvent.Start();
    }

    private void CheckEventSuccess()
    {
        if (this.operationCheckEvent.GetJson<EventRankingManager.EventInformation>() == null)
        {
            this.SetEventNon();
            return;
        }
        EventRankingManager.EventInformation eventInfo = this.operationCheckEvent.GetJson<EventRankingManager.EventInformation>();
        // The operation is cleared once its result has been read. This happens after the null-JSON
        // check, so that path returns with the field still set.
        this.operationCheckEvent = null;
        if (eventInfo.EventInfoBean == null)
        {
            this.SetEventNon();
            return;
        }

        // An eventId of zero or less returns without calling SetEventNon. The event button then
        // keeps whatever state InitEventButton gave it.
        if (eventInfo.EventInfoBean.eventId > 0)
        {
            this.eventEndTime       = eventInfo.EventInfoBean.ttlEndDatetime;
            this.eventStartTime     = eventInfo.EventInfoBean.ttlStartDatetime;
            this.eventDispEndTime   = eventInfo.EventInfoBean.eventEndDatetime;
            this.eventDispStartTime = eventInfo.EventInfoBean.eventStartDatetime;
            this.LoadWebDateTime2();
        }
    }

    private void CheckEventFailure()
    {
        this.SetEventNon();
    }

    /// <summary>
    /// Hides the event button and writes the "non" sentinel, so InitEventButtonDate later draws it
    /// locked instead of parsing times.
    /// </summary>
    private void SetEventNon()
    {
        this.SetWeekActive(event1Button, false);
        this.eventEndTime = "non";
    }

    /// <summary>
    /// A separate operation field is used, so this request does not replace the one opened by
    /// LoadWebDateTime.
    /// </summary>
    private void LoadWebDateTime2()
    {
        this.operationCheckEventDate = JsonManager.Create(URL.LoadDateTime, this.LoadWebDateTimeSuccess2, this.LoadWebDateTimeFailure2, "device_id", Global.deviceId);
        this.operationCheckEventDate.Start();
    }

    private void LoadWebDateTimeSuccess2()
    {
        if (this.operationCheckEventDate.GetJson<ServerDateTime>() == null)
        {
            this.SetEventNon();
            return;
        }
        this.serverDateTime = this.operationCheckEventDate.GetJson<ServerDateTime>();

        // Requires the four event time strings saved in CheckEventSuccess, which always runs
        // before this callback.
        this.eventOpenFlag = this.CheckEventBetween();
        // Being inside the display period shows the event world button and the event button.
        // Outside it the event is removed. Playability is left to eventOpenFlag.
        if (this.CheckEventDispBetween())
        {
            if (!this.eventWorldButton.activeSelf)
            {
                this.eventWorldButton.SetActive(true);
            }
            // SetWeekActive moves a button named "EventButton" to the top of the list and lays the
            // list out again.
            this.SetWeekActive(event1Button, true);

            if (Global.country == "JP")
            {
                this.event1Button.transform.FindChild("Title").GetComponent<UILabel>().text = "イベントステージ！";
            }
            else
            {
                this.event1Button.transform.FindChild("Title").GetComponent<UILabel>().text = "Event Stage!";
            }
        }
        else
        {
            this.SetEventNon();
        }
    }

    private void LoadWebDateTimeFailure2()
    {
        this.SetEventNon();
    }

    /// <summary>
    /// Returns true when the server's current time lies in the playable period, with the start hour
    /// included and the end hour excluded. All three dates use the server's year, so only month,
    /// day and hour come from the event strings.
    /// </summary>
    private bool CheckEventBetween()
    {
        int eventEndMonth = int.Parse(this.eventEndTime.Substring(0, 2));
        int eventEndDay   = int.Parse(this.eventEndTime.Substring(3, 2));
        int eventEndHour  = int.Parse(this.eventEndTime.Substring(6, 2));

        int eventStartMonth = int.Parse(this.eventStartTime.Substring(0, 2));
        int eventStartDay   = int.Parse(this.eventStartTime.Substring(3, 2));
        int eventStartHour  = int.Parse(this.eventStartTime.Substring(6, 2));

        DateTime eventEndDate = new DateTime(int.Parse(this.serverDateTime.dt_y), eventEndMonth, eventEndDay);
        DateTime eventStartDate = new DateTime(int.Parse(this.serverDateTime.dt_y), eventStartMonth, eventStartDay);
        DateTime date = new DateTime(int.Parse(this.serverDateTime.dt_y), int.Parse(this.serverDateTime.dt_M), int.Parse(this.serverDateTime.dt_d));

        // Dates are compared first without hours. The hour matters only on the start day and the
        // end day.
        if (date >= eventStartDate && date <= eventEndDate)
        {
            // Example: period from 04/01 at hour 10 to 04/07 at hour 18. On 04/01 at hour 9 this
            // returns false, at hour 10 true; on 04/07 at hour 17 the end check passes, at hour 18
            // it returns false.
            if (eventStartMonth == int.Parse(this.serverDateTime.dt_M) && eventStartDay == int.Parse(this.serverDateTime.dt_d) && eventStartHour > int.Parse(this.serverDateTime.dt_h))
            {
                return false;
            }
            if (eventEndMonth == int.Parse(this.serverDateTime.dt_M) && eventEndDay == int.Parse(this.serverDateTime.dt_d) && eventEndHour <= int.Parse(this.serverDateTime.dt_h))
            {
                return false;
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same rules as CheckEventBetween, applied to the display period. The result decides only
    /// whether the event button is shown, not whether it is playable.
    /// </summary>
    private bool CheckEventDispBetween()
    {
        int eventDispEndMonth = int.Parse(eventDispEndTime.Substring(0, 2));
        int eventDispEndDay   = int.Parse(eventDispEndTime.Substring(3, 2));
        int eventDispEndHour  = int.Parse(eventDispEndTime.Substring(6, 2));

        int eventDispStartMonth = int.Parse(eventDispStartTime.Substring(0, 2));
        int eventDispStartDay   = int.Parse(eventDispStartTime.Substring(3, 2));
        int eventDispStartHour  = int.Parse(eventDispStartTime.Substring(6, 2));

        DateTime eventDispEndDate = new DateTime(int.Parse(this.serverDateTime.dt_y), eventDispEndMonth, eventDispEndDay);
        DateTime eventDispStartDate = new DateTime(int.Parse(this.serverDateTime.dt_y), eventDispStartMonth, eventDispStartDay);
        DateTime date = new DateTime(int.Parse(this.serverDateTime.dt_y), int.Parse(this.serverDateTime.dt_M), int.Parse(this.serverDateTime.dt_d));

        if (date >= eventDispStartDate && date <= eventDispEndDate)
        {
            if (eventDispStartMonth == int.Parse(this.serverDateTime.dt_M) && eventDispStartDay == int.Parse(this.serverDateTime.dt_d) && eventDispStartHour > int.Parse(this.serverDateTime.dt_h))
            {
                return false;
            }
            if (eventDispEndMonth == int.Parse(this.serverDateTime.dt_M) && eventDispEndDay == int.Parse(this.serverDateTime.dt_d) && eventDispEndHour <= int.Parse(this.serverDateTime.dt_h))
            {
                return false;
            }

            return true;
        }
        else
        {
            return false;
        }
    }
}
