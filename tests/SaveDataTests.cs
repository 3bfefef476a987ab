/*
 * Checks that SaveData and its ORMAccess keep values, stars, scores and collection pieces across
 * game.Restart, how the master database is copied per version, and how the load and save react to
 * flags, duplicates and bad rows. Each test writes through SaveData.instance or its ORMAccess,
 * restarts, and reads back from the new instances. Where rows are written directly, debugFlag is
 * set first so that the quit does not overwrite them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveDataTests {

	[Fact]
	public void EveryValueComesBackAfterARestart() {
		using (TestGame game = new TestGame(deviceId: "device-1")) {
			SaveData.Data d = SaveData.instance.data;
			// Every field gets a value other than its default, so any field the save skips shows
			// up after the restart.
			d.user_id = 7; d.loginTotal = 11; d.chancePoint = 3; d.continuePoint = 4; d.endressScore = 5000;
			d.hammerPoint = 6; d.rainbowPoint = 8; d.continueLoginTotal = 9; d.totalLoginDay = 10; d.muteFlag = true;
			d.notificationFlag = false; d.addChance = 2; d.diamondPoint = 12; d.slowPoint = 13; d.bombPoint = 14;
			d.crossPoint = 15; d.iconId = 16; d.expenseStar = 17; d.playLockStage = 100; d.playLockTimer = -3.75f;
			d.deviceId = "stored-1"; d.userName = "Name"; d.playTime = 123.5; d.addChanceTimer = 42.25f; d.logoutTime = 1;
			d.precentId = "P-9";
			long before = DateTime.Now.Ticks;
			game.Restart();

			d = SaveData.instance.data;
			// playLockTimer goes in as -3.75 and comes back as -3: the int conversion truncates
			// toward zero, not down to -4.
			Assert.Equal(new object[] { 7, 11, 3, 4, 5000, 6, 8, 9, 10, true, false, 2, 12, 13, 14, 15, 16, 17, 100, -3f },
				new object[] { d.user_id, d.loginTotal, d.chancePoint, d.continuePoint, d.endressScore, d.hammerPoint,
					d.rainbowPoint, d.continueLoginTotal, d.totalLoginDay, d.muteFlag, d.notificationFlag, d.addChance,
					d.diamondPoint, d.slowPoint, d.bombPoint, d.crossPoint, d.iconId, d.expenseStar, d.playLockStage,
					d.playLockTimer });
			// 123.5 and 42.25 are exact in binary, so exact equality holds after the round trip.
			Assert.Equal(new object[] { "stored-1", "Name", 123.5, 42.25f, "P-9" },
				new object[] { d.deviceId, d.userName, d.playTime, d.addChanceTimer, d.precentId });
			// The flags are stored inverted, the timer as an int, the logout time as the ticks of the save.
			ORMAccess orm = SaveData.instance.oRMAccess;
			// muteFlag true is stored as 0 and notificationFlag false as 1; row 19 holds the
			// truncated timer.
			Assert.Equal(new[] { 0, 1, -3 }, new[] { orm.GetDataInt(9).Data, orm.GetDataInt(10).Data, orm.GetDataInt(19).Data });
			// The 1 set above is replaced by the ticks taken at the save.
			Assert.InRange(d.logoutTime, before, DateTime.Now.Ticks);

			// Loaded again in a locale with a comma decimal separator (the quit writes nothing), the numbers stay.
			MainManager.instance.debugFlag = true;
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try {
				game.Restart();
			} finally {
				// The culture is restored in finally so later code does not run under de-DE if the
				// restart throws.
				CultureInfo.CurrentCulture = culture;
			}
			// The values read under a comma separator still equal 123.5 and 42.25.
			Assert.Equal(new object[] { 123.5, 42.25f }, new object[] { SaveData.instance.data.playTime, SaveData.instance.data.addChanceTimer });
		}
	}

	[Fact]
	public void StarsOfEachSetComeBackUnderItsOwnIndex() {
		using (TestGame game = new TestGame()) {
			for (int m = 0; m <= (int)WorldManager.Mode.Bonus; m++) {
				WorldManager.worldMode = (WorldManager.Mode)m;
				WorldManager.SaveStarData(new List<int> { m + 1 }, 1, m + 1);
				// The second save of a mode returns true for every mode but Bonus, which keeps
				// nothing.
				Assert.Equal(m != (int)WorldManager.Mode.Bonus, WorldManager.SaveStarData(new List<int> { m + 1, m + 11 }, 2, m + 11));
			}
			game.Restart();

			for (int m = 0; m < (int)WorldManager.Mode.Bonus; m++) {
				WorldManager.worldMode = (WorldManager.Mode)m;
				// Mode m comes back as [m + 1, m + 11]; for example mode 0 gives [1, 11].
				Assert.Equal(new List<int> { m + 1, m + 11 }, WorldManager.GetStageStars());
			}
			Assert.Empty(SaveData.instance.oRMAccess.GetStageList((int)WorldManager.Mode.Bonus));
		}
	}

	[Fact]
	public void ScoresAndCollectionPiecesAreKept() {
		using (TestGame game = new TestGame(country: "FR")) {
			SaveData.instance.data.userName = "Ann";
			foreach (int score in new[] { 30, 90, 60 }) {
				SaveData.instance.ScoreSave(score);
			}
			ORMAccess orm = SaveData.instance.oRMAccess;
			orm.UpdateCollection(2, 1);
			orm.UpdateCollection(2, 5);
			orm.UpdateCollection(1, 3);
			game.Restart();

			List<Tbl_Score> scores = SaveData.instance.GetScore();
			// Scores saved as 30, 90, 60 come back highest first, each with the user name and the
			// game's country.
			Assert.Equal(new[] { 90, 60, 30 }, scores.Select(s => s.Score));
			Assert.All(scores, s => Assert.Equal("Ann FR", s.Name + " " + s.CountryCode));
			orm = SaveData.instance.oRMAccess;
			Assert.NotNull(orm.GetCollectionTypeNo(2, 5));
			Assert.Null(orm.GetCollectionTypeNo(2, 4));
			// Pieces (2,1), (2,5) and (1,3) give distinct types 1 and 2 in ascending order, two
			// pieces of type 2 and three in all; (2,4) was never stored.
			Assert.Equal(new[] { 1, 2 }, orm.GetCollectionTypeNo().Select(c => c.Type));
			Assert.Equal(2, orm.GetCollectionType(2).Count);
			Assert.Equal(3, orm.GetCollection().Count);
		}
	}

	[Fact]
	public void MasterIsCopiedOncePerVersionAndAnswersItsQueries() {
		using (TestGame game = new TestGame()) {
			ORMAccessMst mst = SaveData.instance.oRMAccessMst;
			// The first start copies master.bytes into dataPath and records version 5.
			Assert.Equal(5, PlayerPrefs.GetInt("DBVer"));
			Assert.True(File.Exists(Path.Combine(game.dataPath, "master.bytes")));
			Assert.Equal(new[] { "1:4", "2:9", "3:16" }, mst.GetCollectionMstTypeCount().Select(c => c.Type + ":" + c.Count));
			Assert.Equal(9, mst.GetCollectionMstType(2).Count);
			Mst_Collection piece = mst.GetCollectionMstStage(12);
			// Stage 12's master row, field by field.
			Assert.Equal(new[] { 2, 8, 2, 2, 25, 3, 1 }, new[] { piece.Type, piece.No, piece.Conditions, piece.ConditionsColor, piece.Value, piece.Conditions2, piece.Value2 });
			Assert.Null(mst.GetCollectionMstStage(99));
			Assert.Equal(29, mst.GetCollectionMstTypeno("3", "16").Stage);
			Assert.Null(mst.GetCollectionMstTypeno("4", "1"));

			// The same version keeps the file as it is; an older one copies it again.
			mst.dbManager.Execute("DELETE FROM Mst_Collection WHERE Type = ?", 3);
			game.Restart();
			Assert.Empty(SaveData.instance.oRMAccessMst.GetCollectionMstType(3));
			PlayerPrefs.SetInt("DBVer", 4);
			// A copy that can't write (the file held by another) leaves the version older, so the next start copies.
			using (new FileStream(Path.Combine(game.dataPath, "master.bytes"), FileMode.Open, FileAccess.Read, FileShare.None)) {
				game.Restart();
			}
			Assert.Equal(4, PlayerPrefs.GetInt("DBVer"));
			game.Restart();
			Assert.Equal(16, SaveData.instance.oRMAccessMst.GetCollectionMstType(3).Count);
			// With the file free, the next start copies again: type 3 has its 16 rows and the
			// version is 5.
			Assert.Equal(5, PlayerPrefs.GetInt("DBVer"));
		}
	}

	[Fact]
	public void DebugAndClearFlagsLeaveLoadAndSaveAlone() {
		using (TestGame game = new TestGame()) {
			SaveData save = SaveData.instance;
			// Load is private and is reached by reflection.
			MethodInfo load = typeof(SaveData).GetMethod("Load", BindingFlags.Instance | BindingFlags.NonPublic);
			save.data.diamondPoint = 40;
			save.Save();
			save.data.diamondPoint = 41;
			MainManager.instance.debugFlag = true;
			save.Save();
			// With debugFlag, Save writes nothing, so row 12 still holds 40.
			Assert.Equal(40, save.oRMAccess.GetDataInt(12).Data);
			load.Invoke(save, null);
			// Load with debugFlag keeps the in-memory 41.
			Assert.Equal(41, save.data.diamondPoint);
			MainManager.instance.debugFlag = false;
			MainManager.instance.clearFlag = true;
			load.Invoke(save, null);
			// clearFlag also skips the load; only with both flags off is 40 read back.
			Assert.Equal(41, save.data.diamondPoint);
			MainManager.instance.clearFlag = false;
			load.Invoke(save, null);
			Assert.Equal(40, save.data.diamondPoint);
		}
	}

	[Fact]
	public void ASecondOrmAccessOrSaveDataDestroysItself() {
		using (TestGame game = new TestGame()) {
			game.Until(() => Application.loadedLevelName == "Title");
			SaveData first = SaveData.instance;
			first.data.chancePoint = 2;
			ORMAccess orm = Host.Build<ORMAccess>("ORMAccess2");
			SaveData save = Host.Build<SaveData>("SaveData2");
			Host.Frame();
			// After a frame, both extra objects are destroyed, so Unity's null comparison is true,
			// while the first instance keeps its data and its ORMAccess.
			Assert.True(orm == null);
			Assert.True(save == null);
			Assert.Same(first, SaveData.instance);
			Assert.Equal(2, first.data.chancePoint);
			Assert.False(first.oRMAccess == null);
		}
	}

	[Fact]
	public void AMalformedPlayTimeStopsTheLoad() {
		using (TestGame game = new TestGame(deviceId: "device-1")) {
			SaveData save = SaveData.instance;
			save.data.chancePoint = 2;
			save.data.deviceId = "stored-1";
			save.Save();
			WorldManager.SaveStarData(new List<int> { 3 }, 1, 3);
			// Row 2 holds the play time as text, and "1.5x" cannot be parsed.
			save.oRMAccess.UpdateDataStr(2, "1.5x");
			// The quit writes nothing, so the bad row stays.
			MainManager.instance.debugFlag = true;
			game.Restart();

			Assert.Contains("FormatException", game.output.ToString());
			// The saved chancePoint of 2 and the saved stars are not read back, and the device id
			// comes from the game and not from the stored "stored-1".
			Assert.Equal(5, SaveData.instance.data.chancePoint);
			Assert.Empty(SaveData.instance.data.stageStars);
			Assert.Equal("device-1", Global.deviceId);
		}
	}
}
