/*
 * Drives the level and queue editor scenes, the old level list and the debug scene through Host
 * text commands, then checks the screen dump, the "board" rows, live objects and the XML level
 * files written under Application.dataPath. The constructor gives each instance a fresh
 * PlayerPrefs folder and Dispose puts the previous one back, so prefs set by one fact never reach
 * the next. Run fails on any "exception" in a screen, and Row, Rows and Slots pick lines out of
 * the screens it returns. In the layouts checked here, pieces in a row sit 58 apart in x and rows
 * step 49 down in y.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BurgerGameObjects;
using UnityEngine;
using Xunit;

// Each test has its own PlayerPrefs folder, so the level files the editors write there stay its own.
public class EditorTests : IDisposable
{
	/// <summary>
	/// Field initializers run before the constructor body, so this holds the folder set before the
	/// constructor replaces it; Dispose restores it.
	/// </summary>
	readonly string prefsDir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");

	public EditorTests()
	{
		// A new GUID per instance gives each fact its own empty folder; ReloadPrefs must follow so
		// the engine reads the new path before DeleteAll and Boot run.
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "editor-tests-" + Guid.NewGuid().ToString("N")));
		Engine.ReloadPrefs();
		PlayerPrefs.DeleteAll();
		Host.Boot();
	}

	public void Dispose()
	{
		// Restoring the variable and reloading returns later code to the prefs it had before this
		// instance.
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefsDir);
		Engine.ReloadPrefs();
	}

	/// <summary>
	/// Only the last command's screen is returned, but every intermediate screen is checked for
	/// "exception", so a failure in an earlier step still fails the fact.
	/// </summary>
	static string Run(params string[] commands)
	{
		string screen = "";
		foreach (string c in commands)
		{
			screen = Host.Run(c);
			Assert.DoesNotContain("exception", screen);
		}
		return screen;
	}

	/// <summary>
	/// The colon after the number keeps "row 1:" from matching "row 10:"; First throws if the board
	/// has no such row.
	/// </summary>
	static string Row(int n) => Run("board").Split('\n').First(l => l.StartsWith("row " + n + ":"));

	/// <summary>
	/// Keeps only the row lines, so two layouts can be compared as one string whatever else the
	/// board prints.
	/// </summary>
	static string Rows() => string.Join("\n", Run("board").Split('\n').Where(l => l.StartsWith("row ")));

	static string Click(float x, float y) => Run("press " + x + " " + y, "release " + x + " " + y);

	/// <summary>
	/// The backreference counts only lines where a text element named by a number shows that same
	/// number, such as "text 7: 7"; the queue facts use it to count slots.
	/// </summary>
	static int Slots(string screen) => Regex.Matches(screen, @"^text (\d+): \1$", RegexOptions.Multiline).Count;

	static string LevelFile(string file) => Application.dataPath + "/Resources/Levels/" + file + ".xml";

	[Fact]
	public void LevelEditorSelectsByClickCtrlShiftAndRow()
	{
		Run("load LevelEditor", "key A", "key A", "key A");
		Assert.Contains("text BallsCount: 1", Click(0, -98));
		Assert.Contains("text BallsCount: 2", Run("key LeftControl+click 58 -98"));
		Assert.Contains("text BallsCount: 1", Run("key LeftControl+click 58 -98"));
		// Shift-click selects the range from the piece at 0 up to 522; at 58 apart that is 0, 58,
		// ..., 522, ten pieces.
		Assert.Contains("text BallsCount: 10", Run("key LeftShift+click 522 -98"));
		Assert.Contains("text BallsCount: 19", Run("key I+click 29 -49"));
		// A click on empty space clears the selection.
		Assert.Contains("text BallsCount: 0", Click(800, 800));
	}

	[Fact]
	public void LevelEditorDeletesMovesRotatesRecoloursTogglesKeysAndPlaces()
	{
		Run("load LevelEditor", "key A", "key A");
		Click(58, -49);
		Run("key Delete");
		// After Delete the piece at 58 is gone, so row 1 still starts at 0 but no longer holds 58.
		Assert.StartsWith("row 1: 0 ", Row(1));
		Assert.DoesNotContain(" 58 ", Row(1));
		Click(116, -49);
		// RightArrow moves the selected piece from 116 to 145 and UpArrow turns it, so it is
		// looked up at its new x and its z angle is compared to three decimals.
		Run("key RightArrow", "key UpArrow");
		Assert.Equal(330, GameController.getRow(1).findByPosition(new Vector3(145, 0, 0)).transform.localEulerAngles.z, 3);
		Run("key Y");
		Assert.Contains("145 YELLOW,", Row(1));
		Click(145, -49);
		// Z toggles the key flag on the selection; the second press removes it again.
		Run("key Z");
		Assert.Contains("145 YELLOW key", Row(1));
		Run("key Z");
		Assert.DoesNotContain("key", Row(1));
		// P with a click places a new piece in the gap the deleted one left.
		Run("key P+click 58 -49");
		Assert.Matches(@"^row 1: 0 \w+, 58 \w+, 145 YELLOW", Row(1));
	}

	[Fact]
	public void LevelEditorReplacesTheSelectionWithEachObstacleAndBonus()
	{
		Run("load LevelEditor", "key A", "key A");
		// Each key replaces the piece clicked at x = 58 * i in row 1, so the expected row pairs
		// the keys in order with object type and id; the lock piece may carry any id from 203 to
		// 206.
		string[] keys = { "T", "V", "S", "E", "D", "N", "M", "H", "J", "K" };
		for (int i = 0; i < keys.Length; i++)
		{
			Click(58 * i, -49);
			Run("key " + keys[i]);
		}
		Assert.Matches("^row 1: 0 RoboBall 208, 58 Mine 209, 116 Spikes 210, 174 SteelBall 207, 232 LockBall 20[3-6], 290 RectTrampoline 202, "
			+ "348 TriangleTrampoline 201, 406 HotBurgerBonus 102, 464 SpriteBonus 101, 522 KetchupBonus 103$", Row(1));
		Click(29, 0);
		Run("key L");
		Click(493, 0);
		Run("key C");
		Assert.Matches(@"^row 0: 29 PizzaBonus 100, 87 \w+, 145 \w+, 203 \w+, 261 \w+, 522 CoreCannon 200$", Row(0));
	}

	[Fact]
	public void CoreCannonThatDoesNotFitLeavesThePiecesAndNoStrayCannon()
	{
		Run("load LevelEditor", "key A");
		Click(0, 0);
		// Two selected pieces leave no room for a CoreCannon, so after the wait no CoreCannon
		// object may exist.
		Run("key LeftControl+click 58 0", "key C", "wait 0.1");
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<CoreCannon>());
		Click(116, 0);
		Run("key C", "wait 0.1");
		Assert.Matches(@"^row 0: 0 \w+, 58 \w+, 116 \w+, 174 ", Row(0));
		// Click goes through Run, so this last click fails the fact if the refused placement left
		// anything that throws.
		Click(0, 0);
	}

	[Fact]
	public void LevelEditorSavesALayoutAndOpensItAgain()
	{
		Run("load LevelEditor", "key A", "key A");
		Click(29, 0);
		Run("key T");
		Click(58, -49);
		Run("key R", "key LeftControl+click 58 -49", "key Z");
		// Rows are captured before saving so the layout opened from the file can be compared with
		// them.
		string layout = Rows();
		Run("tap Save");
		// The RoboBall placed with T is written with its id 208.
		Assert.Contains("<oId>208</oId>", File.ReadAllText(LevelFile("Level1")));
		Run("key A");
		// A changes the board, so the reopen can't pass by leaving the board as it was.
		Assert.NotEqual(layout, Rows());
		// Clicking at 701, 0 opens the saved Level1 layout; the wait lets it load.
		Click(701, 0);
		Run("wait 0.1");
		Assert.Equal(layout, Rows());
		Assert.Contains("58 RED key", layout);
	}

	[Fact]
	public void LevelEditorPlaysTheSavedLayout()
	{
		Run("load LevelEditor", "key A", "key A");
		Click(29, 0);
		Run("key T");
		string layout = Rows();
		// Saving then playing loads the game scene, whose rows must match what the editor showed.
		Assert.StartsWith("scene lvl_01_test", Run("tap Save", "tap Play", "wait 6"));
		Assert.Equal(layout, Rows());
	}

	[Fact]
	public void QueueEditorGrowsAndShrinksTheQueue()
	{
		// Worked counts: +10 gives 10, +1 gives 11, -1 returns to 10, and -10 at 10 leaves 10;
		// then +1, +1, +10, -10 gives 12.
		Assert.Equal(10, Slots(Run("load QueueEditor", "tap Queue+10")));
		Assert.Equal(11, Slots(Run("tap Queue+1")));
		Assert.Equal(10, Slots(Run("tap Queue-1", "wait 0.1")));
		Assert.Equal(10, Slots(Run("tap Queue-10", "wait 0.1")));
		Assert.Equal(12, Slots(Run("tap Queue+1", "tap Queue+1", "tap Queue+10", "tap Queue-10", "wait 0.1")));
		Run("key P+click 87 0");
		Click(87, 0);
		// With a placed piece selected, Queue-1 still removes one slot, 12 to 11.
		Assert.Equal(11, Slots(Run("tap Queue-1", "wait 0.1")));
		// Clicking empty space clears the selection before the fact ends.
		Click(800, 800);
	}

	[Fact]
	public void QueueAndStarScoresSavedAreReadBackAndOpenedAgain()
	{
		Run("load QueueEditor", "tap Queue+10", "key P+click 29 -49", "key P+click 0 0");
		Click(29, -49);
		Run("key L");
		Click(0, 0);
		Run("key B", "key F1", "press 826 -500", "drag 876 -500", "release 876 -500", "tap Score+100", "key F2", "tap Bonus-1", "tap Save");
		Level level = LevelSerializer.Deserialize(LevelFile("LevelPrefs1"), typeof(Level));
		// The L bonus is stored as its id 100, as in the level editor, the tenth slot as 2, and
		// the untouched slots as 49.
		Assert.Equal(new[] { 100, 49, 49, 49, 49, 49, 49, 49, 49, 2 }, level.queue);
		Assert.Equal((110, 768, 1100, 9), (level.firstStarScore, level.secondStarScore, level.thirdStarScore, level.ballsCountForBonus));
		string saved = File.ReadAllText(LevelFile("LevelPrefs1"));
		// Edits made after saving are discarded when the saved file is opened at 701, 0: 10 slots,
		// 9 balls per bonus and score 768 come back.
		string screen = Run("tap Queue+10", "tap Bonus-1", "tap Score+100", "press 701 0", "release 701 0", "wait 0.2");
		Assert.Equal(10, Slots(screen));
		Assert.Contains("text BallsPerBonus: 9", screen);
		Assert.Contains("text Score: 768", screen);
		Run("tap Save");
		// Saving again without edits writes identical text, so the file round-trips.
		Assert.Equal(saved, File.ReadAllText(LevelFile("LevelPrefs1")));
	}

	[Fact]
	public void SavingAnOpenedLevelKeepsItsStarScoresWithThePanelHidden()
	{
		// Opening level 1 and saving with the star panel never shown must keep its scores 46, 89
		// and 101, the thresholds also checked in StarsFollowTheLevelThresholds.
		Run("load QueueEditor", "tap Open", "wait 1", "tap Save");
		Level level = LevelSerializer.Deserialize(LevelFile("LevelPrefs1"), typeof(Level));
		Assert.Equal((46, 89, 101), (level.firstStarScore, level.secondStarScore, level.thirdStarScore));
	}

	[Fact]
	public void TheGameScansTheLevelsUpToTheLastOne() => Assert.Equal(100, LevelSerializer.GetAllLevels(101).Count);

	[Fact]
	public void F3ReportsAnUntunedLevelInTheConsole()
	{
		// A freshly saved queue level has zero star scores, which F3 reports; Ctrl+BackQuote shows
		// the console and a second press hides it.
		Run("load QueueEditor", "tap Save", "key F3");
		Assert.Contains("Error: level №1 has zero score for first star", Run("key LeftControl+BackQuote"));
		Assert.DoesNotContain("gui Log", Run("key LeftControl+BackQuote"));
	}

	[Fact]
	public void QueueEditorSelectsTheRowOfSlots()
	{
		Run("load QueueEditor", "tap Queue+10", "key P+click 29 -49", "key P+click 87 -49");
		Assert.Contains("text BallsCount: 2", Run("key I+click 29 -49"));
		Run("key H", "tap Save");
		// H replaces both with id 102, the hot burger bonus id seen in the level editor, while the
		// third slot keeps 49.
		Assert.Equal(new[] { 102, 102, 49 }, LevelSerializer.Deserialize(LevelFile("LevelPrefs1"), typeof(Level)).queue.Take(3));
	}

	/// <summary>
	/// Level numbers are padded to three digits to find objects such as "Level003"; i picks a child
	/// of its "stars" object.
	/// </summary>
	static string Star(int level, int i) => GameObject.Find("Level" + level.ToString("000")).transform.Find("stars").GetChild(i).GetComponent<tk2dSprite>().CurrentSprite.name;

	[Fact]
	public void OldLevelListShowsStoredStarsSavesAndLoadsTheChosenLevel()
	{
		PlayerPrefs.SetInt("Level3StarsCount", 2);
		PlayerPrefs.SetInt("Level3Cleared", 1);
		PlayerPrefs.SetInt("Level3Opened", 1);
		PlayerPrefs.SetInt("Level5Opened", 1);
		Run("load Levels", "wait 0.1");
		// Two stored stars show two gold sprites and a silver one, and a level only opened shows
		// the empty star name in its third place.
		Assert.Equal(new[] { "gold_star", "gold_star", "silver_star" }, Enumerable.Range(0, 3).Select(i => Star(3, i)));
		Assert.Equal("pustaya_star", Star(5, 2));
		Run("key A");
		// A writes progress: level 15 is now stored as 0 where the -1 default would mean no key,
		// while levels 3 and 5 keep their values.
		Assert.Equal((2, 0, 1), (PlayerPrefs.GetInt("Level3StarsCount"), PlayerPrefs.GetInt("Level15Opened", -1), PlayerPrefs.GetInt("Level5Opened")));
		Assert.StartsWith("scene lvl_01_test", Run("tap Level003", "wait 6"));
		Assert.Equal(3, GamePrefs.levelNumber);
		// After the level scene loads, GamePrefs holds 3 and the board has rows.
		Assert.Contains("row 0:", Rows());
	}

	[Fact]
	public void OldMenuPlayOpensTheMapAndTheDelegateTheProgress()
	{
		Assert.StartsWith("scene BrameroMap", Run("load Levels", "tap Play", "wait 0.1"));
		Assert.StartsWith("scene BrameroProgress", Run("load Levels", "tap Progress", "wait 0.1"));
	}

	[Fact]
	public void TesterDebugGivesAndTakesLivesAndWipesSavesAtQuit()
	{
		string screen = Run("load Debug", "wait 0.5");
		Assert.Contains("gui FB.IsLoggedIn False", screen);
		// The object named Test sits left of the origin.
		Assert.True(GameObject.Find("Test").transform.position.x < 0);
		int lives = BrameroLifeController.CurCountLife1;
		// Each gui command names a button; the first adds one life, the second sets lives to zero.
		Run("gui Попросить чип");
		Assert.Equal(lives + 1, BrameroLifeController.CurCountLife1);
		Run("gui Чип = 0");
		Assert.Equal(0, BrameroLifeController.CurCountLife1);
		PlayerPrefs.SetInt("kept", 1);
		// DeleteSave only asks for a restart; after quit, ReloadPrefs reads the stored prefs back
		// to show "kept" was wiped.
		Assert.Contains("gui [Перезапусти]", Run("gui DeleteSave", "wait 0.1"));
		// Called on Host directly, so the quit screen is not checked for exceptions.
		Host.Run("quit");
		Engine.ReloadPrefs();
		Assert.False(PlayerPrefs.HasKey("kept"));
	}
}
