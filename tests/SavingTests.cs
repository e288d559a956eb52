/*
 * Integration tests that seed or play progress, restart the host, and check what the restarted run
 * reads back. They cover level progress, a store purchase, achievement reports, quest counters,
 * the colour-burger day streak, reminders scheduled on pause, records and the played-days streak.
 * Most tests start with PlayerPrefs.DeleteAll so keys saved by an earlier test can't leak in. Keys
 * the boot sequence must see are seeded before Host.Boot, and Restart sits between writing and
 * reading so the assertions check what was persisted.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Quest = BrameroProgress.Quest;
using Reward = BrameroProgress.eReward;

public class SavingTests
{
	/// <summary>
	/// Quits the running host, reloads PlayerPrefs, then boots again.
	/// </summary>
	static void Restart()
	{
		Host.Run("quit");
		Engine.ReloadPrefs();
		Host.Boot();
	}

	/// <summary>
	/// Writes the level back with UpdateProgress and then calls UpdatePreferences, the same pair of
	/// calls the other tests use before restarting.
	/// </summary>
	static void SaveLevel(int number, int score, int stars)
	{
		LevelProgressModel model = ProgressPreferences.instance.GetLevel(number);
		model.locked = false;
		model.played = true;
		model.score = score;
		model.starsCount = stars;
		ProgressPreferences.instance.UpdateProgress(model);
		ProgressPreferences.instance.UpdatePreferences();
	}

	/// <summary>
	/// Returns the screen dump after a two-second wait, which callers search for buttons.
	/// </summary>
	static string OpenProgress()
	{
		Engine.LoadScene("BrameroProgress");
		return Host.Run("wait 2");
	}

	[Fact]
	public void ScoresStarsAndUnlocksComeBackAfterARestart()
	{
		PlayerPrefs.DeleteAll();
		Host.Boot();
		SaveLevel(1, 700, 2);
		// Buying the right key for level 1 with a paid purchase is what makes the opened-level
		// count 2 after the restart.
		GameRules.level = new Level { number = 1 };
		StorePopUp.instance.Show(StorePopUp.Purchase.rightKey, (bought, what) => { });
		IOSPurchase.Paid = true;
		Host.Run("tap StorePopUp/Buy");
		Restart();
		LevelProgressModel first = ProgressPreferences.instance.GetLevel(1);
		Assert.Equal((700, 2, true), (first.score, first.starsCount, first.played));
		Assert.Equal(2, ProgressPreferences.instance.GetOpenedLevelsCount());
		Assert.Equal(700, ProgressPreferences.instance.GetTotalScore());
	}

	[Fact]
	public void AnAchievementIsReportedOnceAcrossRestarts()
	{
		PlayerPrefs.DeleteAll();
		Host.Boot();
		SaveLevel(1, 10000, 3);
		// Refreshing twice in one run must still give a single "champion" report at 100.
		BrameroAchivments.Refresh(true);
		BrameroAchivments.Refresh(true);
		Assert.Equal(new[] { ("champion", 100.0) }, Social.Reports);
		Restart();
		// After the restart the earlier report is read back, so nothing is reported again.
		BrameroAchivments.Refresh(true);
		Assert.Empty(Social.Reports);
	}

	[Fact]
	public void AThreeStarRunThatEndsAtTheLastLevelCounts()
	{
		PlayerPrefs.DeleteAll();
		Host.Boot();
		ProgressPreferences.instance.OpenAllLevels();
		// Ten levels, 91 to 100, each with three stars, so the run ends at the last level.
		for (int i = 91; i <= 100; i++) SaveLevel(i, 0, 3);
		BrameroAchivments.Refresh(true);
		Assert.Contains(("ideal_9", 100.0), Social.Reports);
	}

	[Fact]
	public void ARestoredProgressSetsAwardsWithoutReportingThem()
	{
		PlayerPrefs.DeleteAll();
		Host.Boot();
		SaveLevel(1, 30000, 3);
		// Refresh(false) sets the awards without reporting them, and the later Refresh(true) finds
		// nothing new to report.
		BrameroAchivments.Refresh(false);
		BrameroAchivments.Refresh(true);
		Assert.Empty(Social.Reports);
	}

	[Fact]
	public void QuestCountsAndCompletionSurviveARestart()
	{
		PlayerPrefs.DeleteAll();
		Host.Boot();
		OpenProgress();
		Quest.PressBuy(Reward.chip);
		float count = Quest.GetThisQuest(Reward.chip).CurCount1;
		Restart();
		OpenProgress();
		Assert.Equal(count, Quest.GetThisQuest(Reward.chip).CurCount1);
		Assert.True(Quest.GetThisQuest(Reward.chip).IsComplete1);
	}

	[Fact]
	public void TheThirdDayInARowOffersTheColourBurgers()
	{
		PlayerPrefs.DeleteAll();
		// A streak of 2 last counted yesterday makes today the third day in a row, so Claim3 is
		// offered and the counter is saved as 3.
		DateTime yesterday = DateTime.Now.AddDays(-1);
		PlayerPrefs.SetInt("collor_burgerCou", 2);
		PlayerPrefs.SetInt("collor_burgerY", yesterday.Year);
		PlayerPrefs.SetInt("collor_burgerM", yesterday.Month);
		PlayerPrefs.SetInt("collor_burgerD", yesterday.Day);
		Host.Boot();
		Assert.Contains("button Claim3", OpenProgress());
		Restart();
		Assert.Equal(3, PlayerPrefs.GetInt("collor_burgerCou"));
	}

	[Fact]
	public void AGapOfDaysStartsTheStreakOver()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("collor_burgerCou", 2);
		// Only the year is seeded, and it lies far enough back that boot treats it as a gap.
		PlayerPrefs.SetInt("collor_burgerY", 2020);
		Host.Boot();
		Assert.Equal(1, PlayerPrefs.GetInt("collor_burgerCou"));
	}

	[Fact]
	public void PausingSchedulesTheLivesFullReminderForTheLastLife()
	{
		PlayerPrefs.DeleteAll();
		Host.Boot();
		BrameroLifeController.CurCountLife1 = 2;
		Host.Run("pause");
		string screen = Host.Run("pause");
		// The lives-full reminder is picked by its localized text 44, and its delay must fall
		// between 5395 and 5400 seconds.
		long delay = ELANManager.Scheduled.Single(n => n.message == LangXML.GetText(44)).delay;
		Assert.InRange(delay, 90 * 60 - 5, 90 * 60);
		// All four scheduled notifications are echoed by "notification " lines in the screen.
		Assert.Equal(4, ELANManager.Scheduled.Count);
		Assert.Equal(4, screen.Split('\n').Count(l => l.StartsWith("notification ")));
		Assert.EndsWith(LangXML.GetText(44) + " in " + delay + " s", screen);
		Assert.Equal(2, PlayerPrefs.GetInt("ArCountLife"));
	}

	[Fact]
	public void RecordsLoadFromTheResourcesAndSavedOnesComeBack()
	{
		// There are three records from the resources, and an unknown name gives a record whose
		// Name is null.
		RecordsManager records = new RecordsManager();
		Assert.Equal(3, records.GetAllRecords().Count);
		Assert.Equal(950, records.GetRecordByName("Anna").Score);
		Assert.Null(records.GetRecordByName("Nobody").Name);
		records.AddRecord(new RecordModel { Name = "Bob", Score = 10 });
		records.SaveRecords();
		// A fresh RecordsManager must see the saved record.
		Assert.Equal(10, new RecordsManager().GetRecordByName("Bob").Score);
	}

	// What the class's static constructor does when a new run first touches it.
	static void NewRunTouchesTheDays() => typeof(PlayedDaysPreferences).GetMethod("PushToday", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

	[Fact]
	public void TheDayStreakGrowsOnConsecutiveDaysOnly()
	{
		PlayerPrefs.DeleteAll();
		// LAST_DAY one before today's day of year, with TOTAL_DAYS 2, makes today the third day.
		PlayerPrefs.SetInt("LAST_DAY", DateTime.Now.DayOfYear - 1);
		PlayerPrefs.SetInt("TOTAL_DAYS", 2);
		NewRunTouchesTheDays();
		Assert.True(PlayedDaysPreferences.IsThreeDaysInRow());
		// IsThreeDaysInRow reports true once, and a second call in the same run returns false.
		Assert.False(PlayedDaysPreferences.IsThreeDaysInRow());
		// A three-day gap resets TOTAL_DAYS to 1.
		PlayerPrefs.SetInt("LAST_DAY", DateTime.Now.DayOfYear - 3);
		NewRunTouchesTheDays();
		Assert.Equal(1, PlayerPrefs.GetInt("TOTAL_DAYS"));
	}
}
