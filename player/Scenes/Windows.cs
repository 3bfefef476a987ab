using UnityEngine;

/// <summary>
/// The gift box and the event window, built into the scene that holds them (StageSelect000), and the
/// small parts that the scene builders share.
/// </summary>
public static partial class Scenes {

	static readonly string[] weekdays = { "SaturdaySunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday" };

	/// <summary>
	/// The gift box: its open button with the NEW label, and the window with the gift and record tabs and the list's
	/// entry template, whose Get button takes the present.
	/// </summary>
	public static GiftWindow BuildGiftWindow(Transform parent) {
		return Host.Build<GiftWindow>("GiftWindow", parent, g => {
			GameObject go = g.gameObject;
			MessageWindow window = Host.Build<MessageWindow>("GiftBox", g.transform);
			g.openButton = TouchButton("GiftButton", g.transform, window.gameObject, "Open").gameObject;
			g.openButton.GetComponent<TouchMessage>().sendObjects.Add(new TouchMessage.SendObject { sendObject = go, methodName = "ClickOpenButton" });
			g.newLabel = TextLabel("NewLabel", g.openButton.transform, "NEW");
			g.giftTabLabel = TextLabel("Label", TouchButton("GiftTab", window.transform, go, "GetList").transform);
			g.recordTabLabel = TextLabel("Label", TouchButton("RecordTab", window.transform, go, "GetHistory").transform);
			TouchButton("CloseButton", window.transform, window.gameObject, "Close");
			g.draggablePanel = Host.Build<UIPanel>("DraggablePanel", window.transform, p => p.clipRange = new Vector4(0f, 0f, 560f, 450f));
			g.draggablePanel.gameObject.AddComponent<SpringPanel>();
			g.dragCollider = Host.Build<UIDragPanelContents>("DragCollider", g.draggablePanel.transform);
			g.indexOriginal = Host.Build<GiftIndex>("GiftIndex", g.draggablePanel.transform, i => {
				i.transform.localPosition = new Vector3(0f, 170f, 0f);
				i.getButton = TouchButton("GetButton", i.transform, i.gameObject, "OnClick");
				TextLabel("Label", i.getButton.transform);
			});
		});
	}

	/// <summary>
	/// The event window of the stage select: the event world button with its lock, the window with the weekday and
	/// event stage buttons in a draggable panel (each sets its world on stageSelect, then the scene is built again),
	/// and the ranking button of the event world, which opens the Event scene.
	/// </summary>
	public static EventWindow BuildEventWindow(Transform parent, GameObject stageSelect) {
		return Host.Build<EventWindow>("EventWindow", parent, e => {
			GameObject go = e.gameObject;
			e.eventWorldButtonSprite = TouchButton("EventWorldButton", e.transform, go, "OpenEventWindow").gameObject.AddComponent<UISprite>();
			e.eventWorldButtonSprite.gameObject.AddComponent<BoxCollider>();
			e.lockSprite = Host.Blank("Lock", e.eventWorldButtonSprite.transform);
			e.lockSprite.SetActive(false);
			e.eventWorldButton = Host.Blank("EventWorld", e.transform);
			e.eventWorldButton.SetActive(false);
			e.rankingButton = Host.Build<TouchMessage>("RankingButton", e.transform, b => b.nextSceneName = "Event").gameObject;

			e.eventWindow = Host.Build<MessageWindow>("EventWindowPanel", e.transform);
			Transform window = e.eventWindow.transform;
			e.eventWindowLogoSprite = Host.Build<UISprite>("Logo", window);
			TouchButton("CloseButton", window, e.eventWindow.gameObject, "Close");
			e.draggablePanel = Host.Build<UIPanel>("DraggablePanel", window, p => p.clipRange = new Vector4(0f, 110f, 560f, 100f));
			e.dragFillter = Host.Build<UIDragPanelContents>("DragFillter", e.draggablePanel.transform, d => d.transform.localScale = new Vector3(560f, 80f, 1f));
			GameObject[] buttons = new GameObject[weekdays.Length];
			for (int i = 0; i < weekdays.Length; i++) {
				buttons[i] = EventStageButton(weekdays[i] + "Button", e.draggablePanel.transform, stageSelect, "Set" + (i == 0 ? "Sunday" : weekdays[i]) + "World");
			}
			e.saturdaySundayButton = buttons[0];
			e.mondayButton = buttons[1];
			e.tuesdayButton = buttons[2];
			e.wednesdayButton = buttons[3];
			e.thursdayButton = buttons[4];
			e.fridayButton = buttons[5];
			// SetWeekActive puts the row named EventButton at the top.
			e.event1Button = EventStageButton("EventButton", e.draggablePanel.transform, stageSelect, "SetEvent1World");
		});
	}

	/// <summary>
	/// A row of the event window: its Title, Date and Icon, and its collider.
	/// </summary>
	static GameObject EventStageButton(string name, Transform parent, GameObject target, string method) {
		TouchMessage b = TouchButton(name, parent, target, method);
		b.nextSceneSame = true;
		b.gameObject.AddComponent<BoxCollider>();
		TextLabel("Title", b.transform);
		TextLabel("Date", b.transform);
		Host.Build<UISprite>("Icon", b.transform);
		return b.gameObject;
	}

	/// <summary>
	/// A button: a tap sends the method to the target, with param as its argument when one is given.
	/// </summary>
	static TouchMessage TouchButton(string name, Transform parent, GameObject target, string method, string param = null) {
		return Host.Build<TouchMessage>(name, parent, b => b.sendObjects.Add(new TouchMessage.SendObject { sendObject = target, methodName = method, stringParam = param }));
	}

	static UILabel TextLabel(string name, Transform parent, string text = "") {
		return Host.Build<UILabel>(name, parent, l => l.text = text);
	}
}
