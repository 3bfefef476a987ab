/*
 * Runs stage-specific tutorial hints in world mode 0. Init picks a setup by stage number, and that
 * setup does three things: it opens the message window, points updateFunc at a per-frame routine,
 * and registers callbacks by name with the block and stage managers. Update calls updateFunc every
 * frame. Highlighting works by raising sprite depth to 20 or 21, then dropping it back when the
 * player taps or acts. The flag field lets a setup ask for that raise to happen once, on the next
 * frame.
 */
using UnityEngine;

using ObveZa.MonoBehaviour.WWW.Json;
using Random = UnityEngine.Random;

public class Tutorial : MonoBehaviour
{
		public StageModeManager stageModeManager;
		public BlockManager blockManager;
		public MessageWindow messageWindow;
		public GameObject fillter;

		private Vector3 vecTemp;
		/// <summary>
		/// Counts finished combos in stage 1. It stays 0 until ComboFinishTutorial001 first runs.
		/// </summary>
		private int count;
		/// <summary>
		/// One-shot request set by a stage's setup. The next update applies the depth raise once,
		/// then clears it.
		/// </summary>
		private bool flag;
		private JsonOperation operation;

		/// <summary>
		/// Start and Init point this at an empty method so that Update never invokes null before a
		/// stage setup replaces it.
		/// </summary>
		private System.Action updateFunc;

		private void Start ()
		{
				updateFunc = UpdateDummy;
		}

		/// <summary>
		/// Each InitTutorial method returns unless StageData.stageNumber matches its own stage (1,
		/// 2 or 7), so at most one of them takes effect. The reset to the idle routine and a closed
		/// window comes first, so stages without a tutorial show nothing.
		/// </summary>
		public void Init ()
		{
				updateFunc = UpdateDummy;
		
				messageWindow.openFlag = false;
		
				if (WorldManager.worldMode != 0)
						return;
		
				InitTutorial001 ();
				InitTutorial002 ();
				InitTutorial003 ();
		}

		private void Update ()
		{
				updateFunc ();
		}

		private void UpdateDummy ()
		{
		}

		private void InitTutorial001 ()
		{
				if (StageData.stageNumber != 1)
						return;
			
				updateFunc = UpdateTutorial001;
			
				messageWindow.openFlag = true;
				messageWindow.text = (Global.country == "JP") ? "敵が倒れるまで\n色を3つそろえよう" : "Line up 3 marks.";
			
				// A 0.1 delay makes the hint appear almost at once. UpdateTutorial001 lengthens it
				// to 5 after the first combo.
				blockManager.hintTime = 0.1f;
				// These callbacks name their target methods by string, so renaming
				// JudgeTimingTutorial001 and the others means changing these strings too.
				blockManager.judgeTimingCallMethodList.Add (new CallMethod (gameObject, "JudgeTimingTutorial001", string.Empty));
				blockManager.comboFinishCallMethodList.Add (new CallMethod (gameObject, "ComboFinishTutorial001", string.Empty));
				stageModeManager.clearCallMethodList.Add (new CallMethod (gameObject, "FinishTutorial001", string.Empty));
		}

		private void UpdateTutorial001 ()
		{
				if (stageModeManager.resultFlag)
						return;
		
				// After one finished combo the tutorial steps back: hints wait 5 again and the
				// window is no longer reopened.
				if (count >= 1) {
						blockManager.hintTime = 5;
				} else {
						// Only hintBlockA is checked, but B and the mark are raised alongside it.
						// This keeps the hinted pair and its mark lifted while the hint exists.
						if (blockManager.hintBlockA != null) {
								blockManager.hintBlockA.sprite.depth = 20;
								blockManager.hintBlockB.sprite.depth = 20;
								blockManager.hintMark.depth = 20;
						}
			
						// The window reopens only while nothing has been released and no combo is
						// counting.
						if ((blockManager.releaseTotal == 0) && (blockManager.comboCount == 0)) {
								messageWindow.openFlag = true;
						}
				}
		}

		/// <summary>
		/// Shows the panel message and arms flag. It does nothing once the result is showing.
		/// </summary>
		private void InitUpdateTutorial001_02 ()
		{
				if (stageModeManager.resultFlag)
						return;
			
				messageWindow.openFlag = true;
				messageWindow.text = (Global.country == "JP") ? "後ろのパネルを壊そう" : "Break the background panel.";
			
				flag = true;
		}

		private void UpdateTutorial001_02 ()
		{
				// Runs once. Blocks still holding a plate (plateLife > 0) get the block at 21 and
				// the plate at 20, so the plate stays just under its block while both sit above
				// the rest.
				if (flag) {
						for (int y = 0; y < blockManager.blockTotalY; ++y) {
								for (int x = 0; x < blockManager.blockTotalX; ++x) {
										if (blockManager.blocks [y, x].plateLife > 0) {
												blockManager.blocks [y, x].sprite.depth = 21;
												blockManager.blocks [y, x].plateSprite.depth = 20;
										}
								}
						}
						flag = false;
				}
		
				// The first tap while the message is open closes it and resets those blocks to 0
				// and -1, keeping the plate under its block.
				if (messageWindow.openFlag && Input.GetMouseButtonDown (0)) {
						messageWindow.openFlag = false;
				
						for (int y = 0; y < blockManager.blockTotalY; ++y) {
								for (int x = 0; x < blockManager.blockTotalX; ++x) {
										if (blockManager.blocks [y, x].plateLife > 0) {
												blockManager.blocks [y, x].sprite.depth = 0;
												blockManager.blocks [y, x].plateSprite.depth = -1;
										}
								}
						}
				}
		}

		/// <summary>
		/// Drops every block to depth 0, undoing stage 1's hint lift, and closes the window.
		/// </summary>
		private void JudgeTimingTutorial001 ()
		{
				for (int y = 0; y < blockManager.blockTotalY; ++y) {
						for (int x = 0; x < blockManager.blockTotalX; ++x) {
								blockManager.blocks [y, x].sprite.depth = 0;
						}
				}
		
				messageWindow.openFlag = false;
		}

		private void ComboFinishTutorial001 ()
		{
				++count;
		}

		private void FinishTutorial001 ()
		{
				// Sends the stage 1 action only while the saved star list has at most one entry.
				// Stages 2 and 7 apply the same test with limits 2 and 7.
				if (SaveData.instance.data.stageStars.Count <= 1) {
						operation = JsonManager.Create (URL.InsertUserAction, "device_id", Global.deviceId, "action_category", "1");
						operation.Start ();
				}
		}

		private void InitTutorial002 ()
		{
				if (StageData.stageNumber != 2)
						return;
		
				// Runs before updateFunc is set, so the message and flag are ready for the first
				// UpdateTutorial001_02 frame.
				InitUpdateTutorial001_02 ();
		
				updateFunc = UpdateTutorial001_02;
		
				stageModeManager.clearCallMethodList.Add (new CallMethod (gameObject, "FinishTutorial002", string.Empty));
		}

		private void FinishTutorial002 ()
		{
				if (SaveData.instance.data.stageStars.Count <= 2) {
						operation = JsonManager.Create (URL.InsertUserAction, "device_id", Global.deviceId, "action_category", "2");
						operation.Start ();
				}
		}

		private void InitTutorial003 ()
		{
				if (StageData.stageNumber != 7)
						return;
			
				updateFunc = UpdateTutorial003;
			
				messageWindow.openFlag = true;
				messageWindow.text = (Global.country == "JP") ? "アイテムを一番下に落とそう" : "Drop the items to the bottom.";
			
				flag = true;

				stageModeManager.clearCallMethodList.Add (new CallMethod (gameObject, "FinishTutorial003", string.Empty));
		}

		private void UpdateTutorial003 ()
		{
				if (flag) {
						for (int y = 0; y < blockManager.blockTotalY; ++y) {
								for (int x = 0; x < blockManager.blockTotalX; ++x) {
										// The block's type indexes blockAttributeList directly.
										// Only types flagged clearBlockFlag are raised.
										if (blockManager.blockAttributeList [blockManager.blocks [y, x].type].clearBlockFlag) {
												blockManager.blocks [y, x].sprite.depth = 21;
										}
								}
						}
						flag = false;
				}
		
				if (messageWindow.openFlag && Input.GetMouseButtonDown (0)) {
						messageWindow.openFlag = false;
				
						// Unlike stage 2, this reset drops every block to 0, not just the raised
						// ones.
						for (int y = 0; y < blockManager.blockTotalY; ++y) {
								for (int x = 0; x < blockManager.blockTotalX; ++x) {
										blockManager.blocks [y, x].sprite.depth = 0;
								}
						}
				}
		}

		private void FinishTutorial003 ()
		{
				if (SaveData.instance.data.stageStars.Count <= 7) {
						operation = JsonManager.Create (URL.InsertUserAction, "device_id", Global.deviceId, "action_category", "3");
						operation.Start ();
				}
		}

		private void InitTutorial004 ()
		{
				if (StageData.stageNumber != 10)
						return;
			
				updateFunc = UpdateTutorial004;
							
				messageWindow.openFlag = true;
				messageWindow.text = (Global.country == "JP") ? "敵の隣のブロックを壊そう" : "Let's break the block next to the enemy.";
			
				flag = true;
		}

		private void UpdateTutorial004 ()
		{
				if (flag) {
						for (int y = 0; y < blockManager.blockTotalY; ++y) {
								for (int x = 0; x < blockManager.blockTotalX; ++x) {
										// Raises each enemy and its up to four grid neighbours. A
										// neighbour shared by two enemies is simply set twice.
										if (blockManager.blockAttributeList [blockManager.blocks [y, x].type].enemyFlag) {
												blockManager.blocks [y, x].sprite.depth = 21;
									
												// The bounds checks keep neighbours inside the grid.
												// An enemy at x = 0 gets no left neighbour
												// raised.
												if (y < blockManager.blockTotalY - 1) {
														blockManager.blocks [y + 1, x].sprite.depth = 21;
												}
									
												if (y > 0) {
														blockManager.blocks [y - 1, x].sprite.depth = 21;
												}
									
												if (x < blockManager.blockTotalX - 1) {
														blockManager.blocks [y, x + 1].sprite.depth = 21;
												}
									
												if (x > 0) {
														blockManager.blocks [y, x - 1].sprite.depth = 21;
												}
										}
								}
						}
						flag = false;
				}
		
				if (messageWindow.openFlag && Input.GetMouseButtonDown (0)) {
						messageWindow.openFlag = false;
				
						for (int y = 0; y < blockManager.blockTotalY; ++y) {
								for (int x = 0; x < blockManager.blockTotalX; ++x) {
										blockManager.blocks [y, x].sprite.depth = 0;
								}
						}
				}
		}

		/// <summary>
		/// Opens the window regardless of stage. It closes on a tap only if an update routine that
		/// checks taps is active.
		/// </summary>
		public void OpenTutorialCollection ()
		{
				messageWindow.openFlag = true;
				messageWindow.text = (Global.country == "JP") ? "石版を手に入れましたね" : "You got a stone tablet.";
		}
}
