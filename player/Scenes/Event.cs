/*
 * Builds the event ranking scene as a single EventRankingManager root, with every tab, window and
 * template created beneath it and stored in the manager's fields. The three tabs are made in one
 * loop, and their sprites and filters are then handed out by index. The information, ranking and
 * reward windows start inactive. The message window and its touch filter stay active.
 */
using UnityEngine;

/// <summary>
/// The event ranking: the how-to, star ranking and reward tabs with their covers, the ranking row and reward
/// templates, the information window, the loading and error message, and the back button.
/// </summary>
public static partial class Scenes {

	static void BuildEvent() {
		Host.Build<EventRankingManager>("EventRankingManager", null, m => {
			GameObject go = m.gameObject;
			Transform t = m.transform;

			// The order of these names sets which field each tab lands in below: index 0 goes to
			// how-to, 1 to star ranking and 2 to gift, so reordering this array swaps the tabs'
			// fields.
			string[] tabs = { "HowTo", "Star", "Gift" };
			GameObject[] filters = new GameObject[tabs.Length];
			UISprite[] sprites = new UISprite[tabs.Length];
			for (int i = 0; i < tabs.Length; i++) {
				// Every tab sends SwitchTab to the manager and passes its own name as the extra
				// argument, so one method serves all three.
				TouchMessage tab = TouchButton(tabs[i] + "Tab", t, go, "SwitchTab", tabs[i]);
				sprites[i] = tab.gameObject.AddComponent<UISprite>();
				filters[i] = Host.Blank("Filter", tab.transform);
			}
			m.howToSprite = sprites[0];
			m.rankSprite = sprites[1];
			m.giftSprite = sprites[2];
			m.howToFilter = filters[0];
			m.starFilter = filters[1];
			m.giftFilter = filters[2];

			m.informationWindow = Host.Blank("InformationWindow", t);
			m.informationWindow.SetActive(false);
			m.informationLabel = TextLabel("Text", m.informationWindow.transform);

			m.rankingListGameObject = Host.Blank("RankingList", t);
			m.rankingListGameObject.SetActive(false);
			m.selfRankLabel = TextLabel("SelfRank", m.rankingListGameObject.transform);
			// The ranking row template sits at local y 200 inside the hidden list.
			m.indexOriginal = Host.Build<RankingIndex>("RankingIndex", m.rankingListGameObject.transform, r => r.transform.localPosition = new Vector3(0f, 200f, 0f));

			m.rewardWindow = Host.Blank("RewardWindow", t);
			m.rewardWindow.SetActive(false);
			m.rewardLabel = TextLabel("Title", m.rewardWindow.transform);
			m.rewardIndexOriginal = Host.Build<RewardIndex>("RewardIndex", m.rewardWindow.transform, r => r.transform.localPosition = new Vector3(0f, 200f, 0f));

			m.messageWindow = Host.Blank("MessageWindow", t);
			m.messageText = TextLabel("Text", m.messageWindow.transform);
			m.touchFillter = Host.Blank("TouchFillter", m.messageWindow.transform);

			TouchButton("BackButton", t, go, "TouchBackButton");
		});
	}
}
