/*
 * Plays level 1 of the game scene from a booted host, reached through menu, comic, map and play
 * window in StartLevel1, then fires shots by press and release and reads the board, the cannon,
 * lives and the saved progress list. Prefs are cleared with DeleteAll before each boot, and Run
 * returns all screens joined, so one DoesNotContain("exception") covers every step. Some facts
 * read static state such as Cannon.instance, Training.instance and KeysMenu.randomNuber, or call
 * PositionFinder and the star rules directly, to check what the screen doesn't show.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BurgerGameObjects;
using Serialization;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Joins every command's screen with newlines rather than keeping only the last.
	/// </summary>
	static string Run(params string[] commands) => string.Join("\n", commands.Select(Host.Run));

	// Level 1 as a player reaches it: main menu, the comic, the map's first lock, its play window.
	static string StartLevel1()
	{
		// Clearing prefs before Boot makes each start begin from the comic with no stored
		// progress.
		PlayerPrefs.DeleteAll();
		Host.Boot();
		// The waits let the comic run, the map open and the level load; the press at -58, -8 taps
		// the first lock on the map.
		return Run("tap Play", "wait 17", "tap Close", "wait 1.5", "press -58 -8", "release -58 -8", "wait 1.5", "tap PlayWindow/Play", "wait 8");
	}

	/// <summary>
	/// The shot fires on release at the point; the default 3 seconds lets it land and any pop
	/// finish before the board is read.
	/// </summary>
	static string Shoot(string xy, string wait = "3") => Run("press " + xy, "release " + xy, "wait " + wait);

	/// <summary>
	/// The cast throws InvalidCastException if the throwable isn't a ColorBurger.
	/// </summary>
	static ColorBurger Shot(Throwable t) => (ColorBurger)t;

	/// <summary>
	/// Progress is kept as XML in one pref string; index 0 is level 1.
	/// </summary>
	static List<LevelProgressModel> Saved() => XMLSerializator.XMLDeserializeObject<List<LevelProgressModel>>(PlayerPrefs.GetString(ProgressPreferences.PROGRESS_KEY));

	[Fact]
	public void LevelStartsWithItsRowsAndTwoShots()
	{
		string screen = StartLevel1();
		Assert.Contains("scene lvl_01_test", screen);
		Assert.Contains("text ScoreText: 0", screen);
		Assert.Contains("text RemainedText: 15", screen);
		Assert.Contains("row 3: 145 GREEN key, 203 BLUE, 261 BLUE key, 319 BLUE, 377 RED key", Host.Run("board"));
		Assert.Equal(839, GameController.getRow(0).transform.position.y);
		Assert.Equal(-1, GameObject.Find("Progress").GetComponent<tk2dClippedSprite>().ClipRect.x);
		Assert.Equal(ColorBurger.ObjectType.RED, Shot(Cannon.instance.currentThrowable).objectType);
		Assert.Equal(ColorBurger.ObjectType.GREEN, Shot(Cannon.instance.secondThrowable).objectType);
		Assert.False(Cannon.shootBlocked);
		Assert.DoesNotContain("exception", screen);
	}

	[Fact]
	public void ShotsAttachReflectAndSwap()
	{
		StartLevel1();
		string screen = Shoot("290 600");
		Assert.Contains("row 4: 232 RED", Host.Run("board"));
		// Lives stay at 4 after the start and after both shots.
		Assert.Equal(4, BrameroLifeController.CurCountLife1);
		// Tapping the cannon swaps the current and second throwables.
		Host.Run("tap Cannon");
		Assert.Equal(ColorBurger.ObjectType.BLUE, Shot(Cannon.instance.currentThrowable).objectType);
		// Aiming at 10, 300 sends the shot off the side; two shots leave 15 - 2 = 13.
		screen += Shoot("10 300");
		Assert.Contains("keys 1, shots left 13", Host.Run("board"));
		Assert.Equal(4, BrameroLifeController.CurCountLife1);
		Assert.DoesNotContain("exception", screen);
	}

	[Fact]
	public void ThreeOfAColourPopAndUnlinkedPiecesFall()
	{
		StartLevel1();
		Shoot("140 600");
		Assert.Contains("row 3: 87 RED, 145 GREEN key", Host.Run("board"));
		// The longer wait lets the pop and the fall of unlinked pieces finish.
		Shoot("200 600", "6");
		string board = Host.Run("board");
		Assert.Contains("row 3: 203 BLUE, 261 BLUE key, 319 BLUE, 377 RED key", board);
		Assert.Contains("row 1: 203 RED, 261 GREEN", board);
		Assert.Contains("score 28, keys 1", board);
	}

	[Fact]
	public void ThreeKeysWinSaveStarsAndUnlockTheNextLevel()
	{
		StartLevel1();
		Shoot("406 600");
		Shoot("150 600");
		// Three shots collect three keys; the longer wait lets the keys menu appear.
		string screen = Shoot("290 600", "9");
		Assert.Contains("window KeysMenu", screen);
		Assert.Contains("text Attempts: 3", screen);
		Transform key = KeyController.Instance.transform.Find("Key" + KeysMenu.randomNuber);
		// Midpoint between the key's start and (80, -134, -8); one second after the tap the key
		// must lie within 3 units of it.
		Vector3 halfway = (key.localPosition + new Vector3(80, -134, -8)) / 2;
		Run("tap Key" + KeysMenu.randomNuber, "wait 1");
		Assert.True(Vector3.Distance(halfway, key.localPosition) < 3);
		screen = Run("wait 2");
		Assert.Contains("window WinMenu", screen);
		Assert.Contains("text ScoreLabel: 113", screen);
		List<LevelProgressModel> saved = Saved();
		// 113 is above the 101 three-star threshold; level 2 is unlocked and level 3 still locked.
		Assert.Equal(113, saved[0].score);
		Assert.Equal(3, saved[0].starsCount);
		Assert.False(saved[1].locked);
		Assert.True(saved[2].locked);
		screen = Run("tap WinMenu/Next", "wait 3");
		Assert.Contains("text LevelTitle: Level 2", screen);
		Assert.DoesNotContain("exception", screen);
	}

	[Fact]
	public void EachWinCountsTheScoreUpFromZero()
	{
		StartLevel1();
		// Two wins with a restart between, so the shown score must start over on the second.
		for (int win = 0; win < 2; win++)
		{
			Shoot("406 600");
			Shoot("150 600");
			Shoot("290 600", "9");
			Host.Run("tap Key" + KeysMenu.randomNuber);
			tk2dTextMesh label = WinMenu.Instance.transform.Find("ScoreLabel").GetComponent<tk2dTextMesh>();
			List<string> shown = new List<string>();
			// Samples the label once per frame for 300 frames, keeping only changes.
			for (int i = 0; i < 300; i++, Engine.Frame()) if (shown.LastOrDefault() != label.text) shown.Add(label.text);
			// From the first "13" the label must go straight to "113" and stay there.
			Assert.Equal(new[] { "13", "113" }, shown.SkipWhile(t => t != "13"));
			Run("tap WinMenu/Restart", "wait 8");
		}
	}

	[Fact]
	public void TrainingPointsAtTheGunUntilTheFirstShot()
	{
		StartLevel1();
		Assert.True(Training.instance.traningPlane.activeSelf);
		Assert.Equal(new Vector3(290, 380, -500), Training.instance.pointer.transform.position);
		Shoot("406 600");
		Assert.Contains("score 16, keys 1", Host.Run("board"));
		Assert.False(Training.instance.pointer.gameObject.activeSelf);
		Assert.False(Training.instance.traningPlane.activeSelf);
		// The training pref for level 1 is keyed by TRAINING_PREFS_KEY plus the level number.
		Assert.Equal(1, PlayerPrefs.GetInt(Training.TRAINING_PREFS_KEY + 1));
	}

	[Fact]
	public void OverviewOfThirteenRowsEndsOnTheRowGrid()
	{
		string file = Application.dataPath + "/Resources/Levels/Level100.xml";
		// Thirteen single pieces, one per row, y stepping down by 49 and x alternating 116 and 87,
		// written as Level100.
		File.WriteAllText(file, "<LevelObjectsEntity><entities>" + string.Concat(Enumerable.Range(0, 13).Select(r =>
			"<ObjectEntity><lPos><x>" + (r % 2 == 0 ? 116 : 87) + "</x><y>" + -49 * r + "</y><z>-10</z></lPos><oId>0</oId></ObjectEntity>")) + "</entities></LevelObjectsEntity>");
		PlayerPrefs.DeleteAll();
		Host.Boot();
		// PlayLevel is non-public and static, so it is called by reflection with level 100.
		typeof(StaticMethods).GetMethod("PlayLevel", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { 100 });
		Host.Run("wait 6");
		// Deleted after the load but before the assert, so a failing assert doesn't leave the file
		// behind.
		File.Delete(file);
		Assert.Equal(300, GameController.getRow(12).transform.position.y);
	}

	[Fact]
	public void OutOfShotsShowsTheOfferThenTheLoss()
	{
		StartLevel1();
		// Fifteen shots at 90, 600 use every shot, each given 7.5 seconds to settle.
		for (int i = 0; i < 15; i++) Shoot("90 600", "7.5");
		string screen = Host.Run("wait 3");
		Assert.Contains("text Info: Get 10 more burgers and finish the level!", screen);
		// Closing the offer leads to the loss window, and level 2 stays locked.
		Run("tap StorePopUp/Close", "wait 2");
		screen = Host.Run("show");
		Assert.Contains("window LoseMenu", screen);
		Assert.DoesNotContain("window StorePopUp", screen);
		Assert.True(Saved()[1].locked);
		screen = Run("tap LoseMenu/Map", "wait 3");
		Assert.Contains("scene BrameroMap", screen);
		Assert.DoesNotContain("exception", screen);
	}

	[Fact]
	public void PauseContinuesOrRestartsAfterConfirming()
	{
		StartLevel1();
		Assert.Contains("window PauseMenu", Run("tap PauseButton", "wait 1.5"));
		Run("tap PauseMenu/Continue", "wait 1.5");
		Assert.DoesNotContain("window PauseMenu", Host.Run("show"));
		Shoot("406 600");
		string screen = Run("tap PauseButton", "wait 1.5", "tap PauseMenu/Repeat", "wait 1.5");
		Assert.Contains("text UpText: Restart the level?", screen);
		screen = Run("tap NoLifeWindow/Another", "wait 8");
		Assert.Contains("text ScoreText: 0", screen);
		Assert.Contains("row 3: 145 GREEN key, 203 BLUE, 261 BLUE key, 319 BLUE, 377 RED key", Host.Run("board"));
		screen += Shoot("406 600");
		Assert.Contains("score 16, keys 1, shots left 14", Host.Run("board"));
		// Restarting cost a life: 3 here against the 4 seen after a normal start.
		Assert.Equal(3, BrameroLifeController.CurCountLife1);
		Assert.DoesNotContain("exception", screen);
	}

	[Fact]
	public void LastShotFiredWhileAPopEndsIsNoLoss()
	{
		StartLevel1();
		// Twelve misses leave three shots, the same three that win in
		// ThreeKeysWinSaveStarsAndUnlockTheNextLevel; the last is fired one second after the
		// second, while its pop is still running.
		for (int i = 0; i < 12; i++) Shoot("90 600", "7.5");
		Shoot("406 600");
		Run("press 150 600", "release 150 600", "wait 1", "press 290 600", "release 290 600");
		string screen = Host.Run("wait 8");
		Assert.Contains("window KeysMenu", screen);
		Assert.DoesNotContain("window StorePopUp", screen);
	}

	[Fact]
	public void PositionFinderPicksTheNeighbouringSlot()
	{
		StartLevel1();
		// The key burger in row 3 at local x 261.
		ColorBurger key = GameController.getRow(3).transform.Cast<Transform>().Select(t => t.GetComponent<ColorBurger>()).First(b => b.transform.localPosition.x == 261);
		ColorBurger shot = ColorBurger.Create(Vector3.zero, Cannon.instance.transform.parent, ColorBurger.ObjectType.RED);
		// 51 below the key, the finder picks row 4 at x 232, the slot below and to the left.
		shot.transform.position = key.transform.position - new Vector3(0, 51, 0);
		PositionData below = PositionFinder.FindPosition(shot, key);
		Assert.Equal(4, below.row.number);
		Assert.Equal(232, below.localPosition.x);
		// 20 right and 10 down of the key stays in row 3 and picks the slot to its right at 290.
		shot.transform.position = key.transform.position + new Vector3(20, -10, 0);
		Assert.Equal(new Vector3(290, 0, 0), PositionFinder.FindPosition(shot, key).localPosition);
		ColorBurger top = GameController.getRow(0).GetComponentInChildren<ColorBurger>();
		shot.transform.position = top.transform.position + new Vector3(10, 40, 0);
		// Above the top row there is no slot, so the result's row is null.
		Assert.Null(PositionFinder.FindPosition(shot, top).row);
	}

	[Fact]
	public void StarsFollowTheLevelThresholds()
	{
		StartLevel1();
		// GameRules uses thresholds 46, 89 and 101; one below the first gives 0 stars.
		Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { 45, 46, 89, 101 }.Select(GameRules.ConvertScoreIntoStars));
		LevelProgressModel model = new LevelProgressModel { number = 1 };
		// The model counts differently: 88 still gives 1 star and 89 gives 2.
		Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { 0, 88, 89, 101 }.Select(model.GetStarsCount));
		model.locked = true;
		// A locked level gives -1 whatever the score.
		Assert.Equal(-1, model.GetStarsCount(200));
	}
}
