/*
 * Boots the main menu and walks its screens: comic, options, links, map, play window, lives,
 * purchases, return bonus, quests and shop. The constructor clears prefs and resets FB before each
 * fact, and helpers then seed prefs, such as progress with Open, the last quit with Quit and a
 * seen comic with Returning, before Host.Boot reads them. Several facts quit and boot again to
 * check that a setting persisted. IOSPurchase.Paid steers purchases, while Engine.OpenedUrls,
 * Engine.Log and IOSPurchase.Asked record outside calls.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests
{
	public MenuTests()
	{
		PlayerPrefs.DeleteAll();
		FB.Reset();
	}

	static string Run(params string[] commands)
	{
		string screen = "";
		// Every screen is checked for "exception" as it arrives; only the last is returned.
		foreach (string c in commands) Assert.DoesNotContain("exception", screen = Host.Run(c));
		return screen;
	}

	static void Open(int level, int stars)
	{
		// Goes through ProgressPreferences so the change is stored; a level counts as played only
		// with at least one star.
		LevelProgressModel m = ProgressPreferences.instance.GetLevel(level);
		m.locked = false;
		m.played = stars > 0;
		m.starsCount = stars;
		ProgressPreferences.instance.UpdateProgress(m);
	}

	// What the last quit left: its time, the lives then and the minutes to the next life.
	static void Quit(DateTime t, int lives, int minutesLeft = 0)
	{
		// Each part of the quit time is stored as its own int key, with lives and minutes left
		// beside them.
		foreach ((string key, int value) in new[] { ("ArYear", t.Year), ("ArMonth", t.Month), ("ArDay", t.Day), ("ArHour", t.Hour),
			("ArMinute", t.Minute), ("ArSec", t.Second), ("ArCountLife", lives), ("ArOstMinute", minutesLeft) })
			PlayerPrefs.SetInt(key, value);
	}

	// A player who has seen the comic, with the map marker at `lastSeen`.
	static void Returning(int lastSeen = 1)
	{
		// Marks the comic as seen so Play goes to the map.
		PlayerPrefs.SetInt("Comics1", 1);
		PlayerPrefs.SetInt("LAST_COMPLETED", lastSeen);
	}

	/// <summary>
	/// Presses the first lock on the map, at -58, -8, and waits for its play window.
	/// </summary>
	static string TapLevel1() => Run("press -58 -8", "release -58 -8", "wait 1.5");

	[Fact]
	public void FirstPlayShowsTheComicOnceThenTheMap()
	{
		Host.Boot();
		Assert.Contains("window Narrative", Run("tap Play", "wait 2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Comics1"));
		// The comic ends by itself after the wait.
		string map = Run("wait 15");
		Assert.StartsWith("scene BrameroMap", map);
		Assert.Contains("text CharacterText: Help! I am locked up. Pass levels 1-10", map);
		Run("quit");
		Host.Boot();
		// After quit and boot, the stored Comics1 sends Play straight to the map.
		Assert.StartsWith("scene BrameroMap", Run("tap Play", "wait 2"));
	}

	[Fact]
	public void TapsOnTheComicJumpToItsEnd()
	{
		Host.Boot();
		Run("tap Play", "wait 2");
		// Three taps skip the comic, so the map shows after a short wait instead of 15 seconds.
		for (int i = 0; i < 3; i++) Run("press 0 0", "release 0 0");
		Assert.StartsWith("scene BrameroMap", Run("wait 1.2"));
	}

	[Fact]
	public void LanguageSwitchRelabelsEveryText()
	{
		Host.Boot();
		string ru = Run("tap Options", "wait 1.5", "tap Rus");
		Assert.Contains("text Play: Играть", ru);
		Assert.Contains("text Music: Музыка", ru);
		Run("quit");
		Host.Boot();
		// The language choice survives a reboot; the options menu then switches back to English.
		Assert.Contains("text Options: Настройки", Run("show"));
		Assert.Contains("text Music: Music", Run("tap Options", "wait 1.5", "tap Eng"));
	}

	[Fact]
	public void DraggedKnobsSetAndKeepTheVolumes()
	{
		Host.Boot();
		// The upper knob dragged left to -1.5 sets music to 0, and the lower one dragged right to
		// 1.5 sets sound to 1.
		Run("tap Options", "wait 1.5", "press 0 100", "drag -1.5 100", "release -1.5 100", "press 0 0", "drag 1.5 0", "release 1.5 0");
		Assert.Equal((0f, 1f), (SoundManager.Music1, SoundManager.Sound1));
		Run("quit");
		Host.Boot();
		Assert.Equal((0f, 1f), (SoundManager.Music1, SoundManager.Sound1));
		Run("tap Options", "wait 1.5");
		// After reboot the knobs are placed back from the stored volumes.
		Assert.Equal((-1.5f, 1.5f), (BrameroOptions.myThis.tBurgUp.localPosition.x, BrameroOptions.myThis.tBurgDown.localPosition.x));
	}

	[Fact]
	public void LinksOpenTheirPages()
	{
		Host.Boot();
		Run("tap FbPage", "tap Twitter", "tap More", "tap Options", "wait 1.5", "tap About", "wait 1.5", "tap Tw", "tap MoreGames");
		// Only the scheme and host of each opened address are compared; the fourth and sixth taps
		// must open the same full address.
		Assert.Equal(new[] { "fb://profile", "https://www.facebook.com", "https://twitter.com", "https://play.google.com", "https://twitter.com", "https://play.google.com" },
			Engine.OpenedUrls.ConvertAll(u => new Uri(u).GetLeftPart(UriPartial.Authority)));
		Assert.Equal(Engine.OpenedUrls[3], Engine.OpenedUrls[5]);
	}

	[Fact]
	public void TheGateLoadsTheSceneItIsAskedFor()
	{
		Host.Boot();
		// Show with a scene name loads it; the gate window is gone once the map is up.
		GateController.Instance.Show("BrameroMap", false);
		string map = Run("wait 2");
		Assert.StartsWith("scene BrameroMap", map);
		Assert.DoesNotContain("window Gate", map);
	}

	[Fact]
	public void MapShowsStarsAndWalksToANewChapter()
	{
		Returning(10);
		Host.Boot();
		// Levels 1 to 10 get i % 3 + 1 stars, so level 1 has 1 % 3 + 1 = 2, the count checked on
		// arLocks[0]; level 11 is opened unplayed.
		for (int i = 1; i <= 10; i++) Open(i, i % 3 + 1);
		Open(11, 0);
		Assert.Contains("text CharacterText: Help! I am locked up. Pass levels 11-20", Run("tap Play", "wait 3"));
		Vector3 marker = LevelsAdmin.myThis.scrPhoto.transform.position, lock11 = LevelsAdmin.myThis.arLocks[10].transform.position;
		// The marker walked to level 11's lock and ends near it, offset by (-0.3, 0.85, -10).
		Assert.True(Vector3.Distance(marker, lock11 + new Vector3(-0.3f, 0.85f, -10)) < 0.2f);
		Assert.Equal(2, Array.FindAll(LevelsAdmin.myThis.arLocks[0].arStars, s => s.CurrentSprite.name == "star_active").Length);
		Assert.Equal("lock-small-ready", LevelsAdmin.myThis.arLocks[11].mySprite.CurrentSprite.name);
	}

	[Fact]
	public void MapTakesTapsAfterAWalkThatOpensNothing()
	{
		Returning(10);
		Host.Boot();
		// i % 11 gives levels 1 to 10 one to ten stars and leaves level 11 opened with none, so
		// not played.
		for (int i = 1; i <= 11; i++) Open(i, i % 11);
		// With AutoOpenlevel off the walk opens no window, and a later tap on a lock must still
		// open one.
		StaticMethods.AutoOpenlevel = false;
		Assert.Contains("text LevelTitle: Level 3", Run("tap Play", "wait 3", "press -52 -8", "release -52 -8", "wait 1.5"));
	}

	[Fact]
	public void PlayWindowGivesTheFreeBoosterOnceThenLoadsTheLevel()
	{
		Returning(4);
		Host.Boot();
		for (int i = 1; i <= 4; i++) Open(i, 1);
		Open(5, 0);
		Assert.Contains("text LevelTitle: Level 5", Run("tap Play", "wait 3"));
		Assert.True(BrameroPlayWindow.myThis.HelpArrow.activeInHierarchy);
		// The first tap gives the one free booster; the second, with none free left, opens the
		// store.
		Assert.Contains("text BoosterCount3: 1", Run("tap Booster3", "wait 1.5"));
		Assert.Contains("window StorePopUp", Run("tap Booster3", "wait 1.5"));
		Assert.StartsWith("scene lvl_01_test", Run("tap StorePopUp/Close", "wait 1.5", "tap PlayWindow/Play", "wait 3"));
		Assert.Equal(5, GamePrefs.levelNumber);
	}

	[Fact]
	public void LivesComeBackForTheTimeAway()
	{
		Returning();
		// 70 minutes away with 2 lives yields 4 and about 20 minutes to the next; the pattern
		// allows the timer to have ticked below 20:00.
		Quit(DateTime.Now.AddMinutes(-70), 2);
		Host.Boot();
		string map = Run("tap Play", "wait 2");
		Assert.Contains("text LivesCount: 4", map);
		Assert.Matches("text LifeTime: (19:5|20:00)", map);
	}

	[Fact]
	public void LivesStopAtFive()
	{
		Returning();
		// Five hours away with 1 life still ends at 5 lives, with no timer shown.
		Quit(DateTime.Now.AddHours(-5), 1, 10);
		Host.Boot();
		string map = Run("tap Play", "wait 2");
		Assert.Contains("text LivesCount: 5", map);
		Assert.DoesNotContain("LifeTime", map);
	}

	[Fact]
	public void UnpaidLivesAddNothing()
	{
		Returning();
		// 10 minutes into a 25 minute wait leaves 15, or 14 once a second has ticked, on the
		// window's timer.
		Quit(DateTime.Now.AddMinutes(-10), 0, 25);
		Host.Boot();
		Run("tap Play", "wait 2");
		Assert.Matches("text Time: 1[45]:", TapLevel1());
		string screen = Run("tap NoChipWindow/Buy", "wait 1.5", "tap Buy5", "wait 1.5");
		// The purchase was asked for but not paid, so lives stay at 0 and the no-lives window
		// stays open.
		Assert.Contains("chips 5", IOSPurchase.Asked);
		Assert.Contains("text LivesCount: 0", screen);
		Assert.Contains("window NoChipWindow", screen);
	}

	[Fact]
	public void PaidPurchasesGrantTheirItems()
	{
		Returning();
		Host.Boot();
		Run("tap Play", "wait 2");
		TapLevel1();
		// Without payment Buy leaves the booster at 0; with Paid set it grants 3.
		Assert.Contains("text BoosterCount1: 0", Run("tap Booster1", "wait 1.5", "tap StorePopUp/Buy"));
		IOSPurchase.Paid = true;
		Assert.Contains("text BoosterCount1: 3", Run("tap StorePopUp/Buy", "wait 1.5"));
		Assert.Equal(3, BonusDataController.GetValue(BonusDataController.Bonuses.ColorBonus));
		Vector3 black = StaticMethods.myThis.tBrameroBlack.position, window = BrameroPlayWindow.myThis.t.position;
		// The dark backing sits 2 behind the play window in z.
		Assert.Equal(window + new Vector3(0, 0, 2), black);
		Run("tap PlayWindow/Close", "wait 1.5");
		BrameroLifeController.CurCountLife1 = 0;
		TapLevel1();
		// With lives at 0, tapping the lock opens the no-lives window, and a paid Buy3 gives 3
		// lives.
		Assert.Contains("text LivesCount: 3", Run("tap NoChipWindow/Buy", "wait 1.5", "tap Buy3"));
	}

	[Fact]
	public void ReturnBonusAfterAWeekAway()
	{
		Returning();
		// 6 days 23 hours away is under a week, so no bonus shows.
		Quit(DateTime.Now.AddDays(-6).AddHours(-23), 5);
		Host.Boot();
		Assert.DoesNotContain("AdminBonus", Run("show"));
		Quit(DateTime.Now.AddDays(-7), 5);
		// Reloading the menu scene without a reboot is enough for the week-old quit to show the
		// bonus.
		Engine.LoadScene("BrameroMainMenu");
		Assert.Contains("window AdminBonus", Run("wait 1.5"));
		Host.Boot();
		// Unclaimed, it shows again after a reboot.
		Assert.Contains("window AdminBonus", Run("wait 1.5"));
		// Take closes it and grants one color bonus.
		Assert.DoesNotContain("AdminBonus", Run("tap Take", "wait 1.5"));
		Assert.Equal(1, BonusDataController.GetValue(BonusDataController.Bonuses.ColorBonus));
		Engine.LoadScene("BrameroMainMenu");
		Assert.Contains("window AdminBonus", Run("wait 1.5"));
	}

	[Fact]
	public void ClaimedQuestsAddToTheStock()
	{
		Returning(32);
		// Both start at 2, so each claim shows as adding one.
		BonusDataController.SetValue(BonusDataController.Bonuses.PlusTenBonus, 2);
		BonusDataController.SetValue(BonusDataController.Bonuses.SuperCrosshairBonus, 2);
		Host.Boot();
		for (int i = 1; i <= 31; i++) Open(i, 1);
		Open(32, 0);
		string quests = Run("tap Play", "wait 2", "tap Progress", "wait 2");
		Assert.Contains("text Claim1: Claim", quests);
		Assert.Contains("text Count6: 0/50000", quests);
		// Claim1 and Claim4 each add one to their bonus, 2 to 3, and their counters show 1/30.
		quests = Run("tap Claim1", "tap Claim4");
		Assert.Contains("text Count1: 1/30", quests);
		Assert.Contains("text Count4: 1/30", quests);
		Assert.Equal(3, BonusDataController.GetValue(BonusDataController.Bonuses.PlusTenBonus));
		Assert.Equal(3, BonusDataController.GetValue(BonusDataController.Bonuses.SuperCrosshairBonus));
	}

	[Fact]
	public void ShopListShowsItsRowsOnEveryVisitAndReportsTheirButtons()
	{
		Host.Boot();
		Run("load Shop", "wait 0.1", "tap 3/Buy2");
		// The buy button reports its line and button numbers to the log.
		Assert.Contains("_numLine 3 _numButton 2", Engine.Log);
		string screen = Run("load Shop", "wait 0.1");
		// A second visit lists all 25 rows again, numbered from 0 so the last is "Name 24".
		Assert.Equal(25, BrameroShop.lstLines.Count);
		Assert.Contains("text Name: Name 24", screen);
	}
}
