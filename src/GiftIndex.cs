/*
 * One row of the gift list, filled in and cloned by GiftWindow.CreateIndex before it is activated.
 * A click adds the gift's reward to the local save data according to its category, then sends the
 * server a request carrying the device id and this present's id. After that the row is greyed out
 * and its get button is removed. GiftWindow also calls Hide on history rows, so past gifts show
 * the same greyed look.
 */
using UnityEngine;

/// <summary>
/// プレゼントウィンドウ内、各プレゼント内容を表示する
/// 各コンポーネントは動的に生成される
///
/// id			プレゼントのID
/// </summary>
public class GiftIndex : MonoBehaviour {
	public UILabel textLabel;
	public UILabel insertTimeLabel;
	public UILabel getTimeLabel;
	public UILabel getCountLabel;
	public UISprite icon;
	public UISprite background;
	public TouchMessage getButton;
	/// <summary>
	/// These values are copied from one server list entry; presentType is read as a
	/// BuyButton.Category.
	/// </summary>
	public int id;
	public int presentType;
	public int elementId;
	public int elementVolume;
	public int isPending;
	ObveZa.MonoBehaviour.WWW.Json.JsonOperation jsonOperation;

	/// <summary>
	/// The null checks let a row start even when it has no get button or the button has no label.
	/// </summary>
	void Start () {
		UILabel buttonLabel = null;

		if(getButton != null) {
			buttonLabel = getButton.GetComponentInChildren<UILabel>();
		}

		if(buttonLabel != null) {
			buttonLabel.text = (Global.country == "JP") ? "受け取る" : "Get";
		}
	}
	void Update () {
	}
	/// <summary>
	/// The reward is applied first, then Hide greys the row and destroys its button.
	/// </summary>
	void OnClick () {
		GetGift();
		Hide();
	}

	void GetGift () {
		// A presentType that matches no case changes no local data, but the server request below
		// is still sent.
		switch((BuyButton.Category)presentType) {
		case BuyButton.Category.ContinueTicket:
			SaveData.instance.data.continuePoint += elementVolume;
			break;
		case BuyButton.Category.LifeUp:
			SaveData.instance.data.chancePoint += elementVolume;
			break;
		case BuyButton.Category.Hammer:
			SaveData.instance.data.hammerPoint += elementVolume;
			break;
		case BuyButton.Category.Rainbow:
			SaveData.instance.data.rainbowPoint += elementVolume;
			break;
		case BuyButton.Category.LifeLimitPlus:
			// LifeLimitPlus raises both the cap and the current value, so a volume of 1 adds 1 to
			// addChance and 1 to chancePoint.
			SaveData.instance.data.addChance += elementVolume;
			SaveData.instance.data.chancePoint += elementVolume;
			break;
		case BuyButton.Category.Slow:
			SaveData.instance.data.slowPoint += elementVolume;
			break;
		case BuyButton.Category.Bomb:
			SaveData.instance.data.bombPoint += elementVolume;
			break;
		case BuyButton.Category.Cross:
			SaveData.instance.data.crossPoint += elementVolume;
			break;
		case BuyButton.Category.ExpenseStar:
			// This subtracts and then clamps at zero: with expenseStar 2 and volume 5 it goes to
			// -3 and is set to 0.
			SaveData.instance.data.expenseStar -= elementVolume;
			if(SaveData.instance.data.expenseStar <= 0) {
				SaveData.instance.data.expenseStar = 0;
			}
			break;
		case BuyButton.Category.Collection:
			MainManager.instance.saveData.oRMAccess.UpdateCollection(elementId, elementVolume);
			break;
		case BuyButton.Category.Diamond_1:
			SaveData.instance.data.diamondPoint += elementVolume;
			break;
		case BuyButton.Category.StageUnlock:
			WorldManager.worldMode = WorldManager.Mode.Normal;
			// Each of the first elementVolume stages gets at least elementId stars, and the list
			// is appended when it is shorter. For example, [3,1] with volume 3 and elementId 2
			// becomes [3,2,2]. Each stage is saved with a 1-based stage number, and the scene is
			// then reloaded.
			for(int i = 0; i < elementVolume; i++) {
				if(SaveData.instance.data.stageStars.Count < i + 1) {
					SaveData.instance.data.stageStars.Add(elementId);
				} else if(SaveData.instance.data.stageStars[i] < elementId) {
					SaveData.instance.data.stageStars[i] = elementId;
				}
				SaveData.instance.StageSave((int)WorldManager.Mode.Normal, i + 1, SaveData.instance.data.stageStars[i]);
			}
			SceneManager2.instance.Load(Application.loadedLevelName);
			break;
		case BuyButton.Category.DifficultStageUnlock:
			WorldManager.worldMode = WorldManager.Mode.Difficult;
			// This is the same raise-or-append loop as StageUnlock, run on the difficult-mode star
			// list.
			for(int i = 0; i < elementVolume; i++) {
				if(SaveData.instance.stageStarsData.difficult.Count < i + 1) {
					SaveData.instance.stageStarsData.difficult.Add(elementId);
				} else if(SaveData.instance.stageStarsData.difficult[i] < elementId) {
					SaveData.instance.stageStarsData.difficult[i] = elementId;
				}
				SaveData.instance.StageSave((int)WorldManager.Mode.Difficult, i + 1, SaveData.instance.stageStarsData.difficult[i]);
			}
			SceneManager2.instance.Load(Application.loadedLevelName);
			break;
		}

		// This request has no callback, so the local reward does not wait for the server reply.
		jsonOperation = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(
			ObveZa.MonoBehaviour.WWW.Json.URL.RequestPresentItem,
			"device_id", Global.deviceId,
			"present_id", id.ToString()
		);
		jsonOperation.Start();
	}

	public void Hide () {
		// The row is tinted to half-grey and opaque; the icon and background stay visible.
		icon.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		background.color = new Color(0.5f, 0.5f, 0.5f, 1f);

		Destroy(getButton.gameObject);
	}
}
