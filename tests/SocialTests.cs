/*
 * UI-driven tests of the Facebook and Twitter features, run against the FB graph, whose "objects",
 * "apprequests" and "feed" lists the tests seed and read as JSON. xUnit builds a new instance for
 * each test, so the constructor clears PlayerPrefs and resets FB before every test. Dispose turns
 * the network back on and resets FB, so seeded data or NetworkOff can't carry over. Helpers script
 * taps and fixed waits: Boot can tap Facebook, ToMap reaches the map, OpenLevel1 opens the level 1
 * play window, and Inbox accepts gifts. Progress objects owned by "1000" are keyed as "Score1",
 * "Star1" or a bare level number.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class SocialTests : IDisposable
{
	public SocialTests()
	{
		PlayerPrefs.DeleteAll();
		FB.Reset();
	}

	public void Dispose()
	{
		Engine.NetworkOff = false;
		FB.Reset();
	}

	/// <summary>
	/// Always ends with a three-second wait and returns that screen, so a connect started by the
	/// tap has time to show its result.
	/// </summary>
	static string Boot(bool connect)
	{
		Host.Boot();
		if (connect) Host.Run("tap Facebook");
		return Host.Run("wait 3");
	}

	/// <summary>
	/// Play, a 17-second wait, Close and a short wait bring the host to the map.
	/// </summary>
	static void ToMap()
	{
		Host.Run("tap Play");
		Host.Run("wait 17");
		Host.Run("tap Close");
		Host.Run("wait 1.5");
	}

	/// <summary>
	/// Press and release at the same point, (-58, -8), where the tests open level 1, then wait for
	/// the play window.
	/// </summary>
	static string OpenLevel1()
	{
		Host.Run("press -58 -8");
		Host.Run("release -58 -8");
		return Host.Run("wait 2");
	}

	/// <summary>
	/// OfType skips non-object entries, and the rest are kept only where the string field equals
	/// value.
	/// </summary>
	static JsonObject[] Graph(string list, string field, string value) => FB.Graph[list].AsArray().OfType<JsonObject>().Where(o => (string)o[field] == value).ToArray();

	/// <summary>
	/// For example, Mine("Score1") yields the level 1 score object owned by "1000".
	/// </summary>
	static JsonObject[] Mine(string key) => Graph("objects", "owner", "1000").Where(o => (string)o["data"]["key"] == key).ToArray();

	/// <summary>
	/// The id is "7" plus the list's current length, so with 5 entries the next id is "75"; adding
	/// objects one after another keeps the ids distinct.
	/// </summary>
	static void AddObject(string owner, string key, string value) => FB.Graph["objects"].AsArray().Add(new JsonObject
	{
		["id"] = "7" + FB.Graph["objects"].AsArray().Count, ["owner"] = owner, ["type"] = "typename", ["action"] = "actionname",
		["data"] = new JsonObject { ["key"] = key, ["value"] = value }
	});

	/// <summary>
	/// For example, an unlocked level with score 1000 and 1 star gives "1000/1".
	/// </summary>
	static string Progress(int level)
	{
		LevelProgressModel l = ProgressPreferences.instance.GetLevel(level);
		return l.locked ? "locked" : l.score + "/" + l.starsCount;
	}

	[Fact]
	public void ConnectPushesLocalProgressWhenTheProfileIsBehind()
	{
		Host.Boot();
		// Local progress before connecting: level 1 at 1200 with 2 stars, and level 2 unlocked
		// with no score.
		LevelProgressModel l = ProgressPreferences.instance.GetLevel(1);
		l.score = 1200;
		l.starsCount = 2;
		ProgressPreferences.instance.UpdateProgress(l);
		l = ProgressPreferences.instance.GetLevel(2);
		l.locked = false;
		ProgressPreferences.instance.UpdateProgress(l);
		ProgressPreferences.instance.UpdatePreferences();

		Host.Run("tap Facebook");
		string screen = Host.Run("wait 3");

		Assert.DoesNotContain("button Facebook", screen);
		// After connect, the profile holds level 1's score and stars, a zero Score2, and a "2"
		// entry of "1" matching the unlocked level 2.
		Assert.Equal("1200", (string)Mine("Score1").Single()["data"]["value"]);
		Assert.Equal("2", (string)Mine("Star1").Single()["data"]["value"]);
		Assert.Equal("0", (string)Mine("Score2").Single()["data"]["value"]);
		Assert.Equal("1", (string)Mine("2").Single()["data"]["value"]);
	}

	[Fact]
	public void ConnectPullsTheProfileWhenItIsAhead()
	{
		// A Score4 object whose value is removed, which level 4 reads back as 0/0.
		AddObject("1000", "Score4", "4000");
		Mine("Score4")[0]["data"].AsObject().Remove("value");
		// Key "2" holds "3", and levels 1 to 3 get score 1000*i with i stars; the expected result
		// has levels 1 to 3 pulled, level 4 open at 0/0 and level 5 locked.
		AddObject("1000", "2", "3");
		for (int i = 1; i <= 3; i++)
		{
			AddObject("1000", "Score" + i, (1000 * i).ToString());
			AddObject("1000", "Star" + i, i.ToString());
		}
		Boot(true);

		Assert.Equal(new[] { "1000/1", "2000/2", "3000/3", "0/0", "locked" }, Enumerable.Range(1, 5).Select(Progress));
	}

	[Fact]
	public void ConnectWithoutNetworkShowsTheFailWindow()
	{
		// Dispose sets NetworkOff back to false afterwards.
		Engine.NetworkOff = true;
		string screen = Boot(true);

		Assert.Contains("window FailConnect", screen);
		Assert.False(FB.IsLoggedIn);
		Assert.DoesNotContain("window FailConnect", Host.Run("tap FailConnect/Close"));
	}

	[Fact]
	public void WinUpdatesTheProfileAndPostsTheStory()
	{
		Boot(true);
		// The id is kept to check that the win updates the same object rather than adding another.
		string scoreId = (string)Mine("Score1").Single()["id"];
		ToMap();
		OpenLevel1();
		Host.Run("tap PlayWindow/Play");
		Host.Run("wait 5");
		GameRules.SCORE = 5000;
		GameRules.OnLevelComplete();
		Host.Run("wait 12");
		foreach (string key in new[] { "Key1", "Key2", "Key3" })
		{
			Host.Run("tap " + key);
			Host.Run("wait 3");
		}
		string screen = Host.Run("wait 3");

		Assert.Contains("window WinMenu", screen);
		Assert.Contains("text Score: 1500", screen);
		JsonObject score = Mine("Score1").Single();
		Assert.Equal(scoreId, (string)score["id"]);
		Assert.Equal(GameRules.SCORE.ToString(), (string)score["data"]["value"]);
		Assert.Equal("3", (string)Mine("Star1").Single()["data"]["value"]);
		Assert.Equal("1", (string)Mine("2").Single()["data"]["value"]);
		// The story is checked as a single object of type "level" with levelid "1".
		Assert.Equal("1", (string)Graph("objects", "type", "level").Single()["data"]["levelid"]);
	}

	[Fact]
	public void FriendsShowOnTheMapAndTheirScoresInThePlayWindow()
	{
		Boot(true);
		ToMap();

		// Friends are expected in this order, each with its NumClock.
		Assert.Equal(new[] { "Maria Stone@7", "Ivan Brook@3", "Olga Field@12" }, Friend.lstFriends.Select(f => f.name + "@" + f.NumClock));
		string screen = OpenLevel1();
		Assert.Contains("text Score: 1500", screen);
		Assert.Contains("text Score: 900", screen);
	}

	[Fact]
	public void ALifeIsSentToAFriendOnceADay()
	{
		Boot(true);
		ToMap();
		OpenLevel1();
		Host.Run("tap Btn");
		Host.Run("wait 1");

		JsonObject gift = Graph("apprequests", "from", "1000").Single();
		Assert.Equal("1001", (string)gift["to"]);
		Assert.Contains("\"Gift\"", (string)gift["data"]);
		Host.Run("tap PlayWindow/Close");
		Host.Run("wait 1.5");
		// Exactly one "button Btn" line must appear when the play window is reopened.
		Assert.Single(OpenLevel1().Split('\n'), line => line == "button Btn");
	}

	[Fact]
	public void AskingFriendsAsksEachAppFriendOnce()
	{
		Boot(true);
		ToMap();
		Host.Run("tap Lives");
		Host.Run("wait 1.5");
		// Ask is tapped four times, yet only three requests are expected, one per friend and in
		// this order.
		for (int i = 0; i < 4; i++) Host.Run("tap Ask");
		Host.Run("wait 1");

		Assert.Equal(new[] { "1001", "1002", "1003" }, Graph("apprequests", "from", "1000").Select(r => (string)r["to"]));
	}

	/// <summary>
	/// untick names a slot to deselect before Accept, or null to accept every slot.
	/// </summary>
	static string Inbox(string untick)
	{
		Boot(true);
		ToMap();
		Host.Run("tap Gifts");
		Host.Run("wait 1.5");
		if (untick != null) Host.Run("tap " + untick);
		Host.Run("tap Accept");
		return Host.Run("wait 1.5");
	}

	[Fact]
	public void AConsumedGiftAddsALifeAndIsDeleted()
	{
		// With Slot2 unticked, only the 9001_1000 gift is consumed: lives reach 6, that request is
		// deleted, and nothing is sent from 1000.
		string screen = Inbox("Slot2");

		Assert.Contains("text LivesCount: 6", screen);
		Assert.Empty(Graph("apprequests", "id", "9001_1000"));
		Assert.Single(Graph("apprequests", "id", "9002_1000"));
		Assert.Empty(Graph("apprequests", "from", "1000"));
	}

	[Fact]
	public void GiftsTappedUnderAnotherWindowOpenOnceItIsClosed()
	{
		Boot(true);
		ToMap();
		Host.Run("tap Lives");
		Host.Run("wait 1.5");
		// Tapping Gifts while the Lives window is open must not throw, and the same tap after
		// Close must open GiftWindow.
		Assert.DoesNotContain("exception", Host.Run("tap Gifts"));
		Host.Run("tap Close");
		Host.Run("wait 1.5");
		Assert.Contains("window GiftWindow", Host.Run("tap Gifts"));
	}

	[Fact]
	public void AnAnsweredHelpRequestSendsALifeBack()
	{
		// With Slot1 unticked, the help request 9002_1000 is answered: lives stay at 5 and one
		// life is sent to 1002.
		string screen = Inbox("Slot1");

		Assert.Contains("text LivesCount: 5", screen);
		Assert.Empty(Graph("apprequests", "id", "9002_1000"));
		Assert.Single(Graph("apprequests", "id", "9001_1000"));
		Assert.Equal("1002", (string)Graph("apprequests", "from", "1000").Single()["to"]);
	}

	[Fact]
	public void AGiftFromAFriendNotOnTheMapLeavesNoEmptySlot()
	{
		// Object 5007's value is set to "100" and a gift from 1003 is put first; the screen must
		// show no Slot1 and Maria Stone in slot 2.
		Graph("objects", "id", "5007")[0]["data"]["value"] = "100";
		FB.Graph["apprequests"].AsArray().Insert(0, new JsonObject { ["id"] = "9003_1000", ["from"] = "1003", ["to"] = "1000", ["data"] = "{\"requesttype\":\"Gift\",\"gifttype\":\"Life\"}" });
		Boot(true);
		ToMap();
		string screen = Host.Run("tap Gifts");

		Assert.DoesNotContain("button Slot1", screen);
		Assert.Contains("text SlotText2: Maria Stone", screen);
		screen = Host.Run("tap Accept");
		Assert.DoesNotContain("exception", screen);
		Assert.Contains("text LivesCount: 6", Host.Run("wait 1.5"));
		// After Accept, 9003_1000 is the only remaining request whose id ends in "_1000".
		Assert.Equal(new[] { "9003_1000" }, FB.Graph["apprequests"].AsArray().Select(r => (string)r["id"]).Where(id => id.EndsWith("_1000")));
	}

	/// <summary>
	/// Opens Progress and then Info2, the quest the share tests expect to credit.
	/// </summary>
	static void OpenShareQuest()
	{
		ToMap();
		Host.Run("tap Progress");
		Host.Run("wait 2");
		Host.Run("tap Info2");
		Host.Run("wait 1.5");
	}

	[Fact]
	public void AFeedPostCreditsItsQuestAfterConnecting()
	{
		Boot(false);
		OpenShareQuest();
		// The first Post waits four seconds while not yet connected, and the second Post must then
		// credit the chip quest and raise lives to 6.
		Host.Run("tap Post");
		Host.Run("wait 4");
		Host.Run("tap Post");
		Host.Run("wait 2");

		Assert.Contains("I am freeing a whole town", (string)FB.Graph["feed"][0]["description"]);
		Assert.True(BrameroProgress.Quest.GetThisQuest(BrameroProgress.eReward.chip).IsComplete1);
		Assert.Equal(6, BrameroLifeController.CurCountLife1);
	}

	[Fact]
	public void ATweetCreditsItsQuest()
	{
		Boot(false);
		OpenShareQuest();
		Host.Run("tap Tweet");
		Host.Run("tap Tweet");

		Assert.Contains("I am freeing a whole town with burgers and keys! Come and play with me!", AndroidTwitterManager.instance.Posts);
		Assert.True(BrameroProgress.Quest.GetThisQuest(BrameroProgress.eReward.chip).IsComplete1);
	}

	[Fact]
	public void ATweetAfterASignInCreditsTheQuestItWasPostedFor()
	{
		Boot(false);
		// With Twitter signed out, Tweet is first tapped from Info5, and the later tweet from
		// Info2 must credit the chip quest.
		AndroidTwitterManager.instance.IsAuthed = false;
		ToMap();
		foreach (string c in new[] { "tap Progress", "wait 2", "tap Info5", "wait 1.5", "tap Tweet", "tap Tweet", "tap Close", "wait 1.5", "tap Info2", "wait 1.5", "tap Tweet" }) Host.Run(c);
		Assert.True(BrameroProgress.Quest.GetThisQuest(BrameroProgress.eReward.chip).IsComplete1);
	}

	/// <summary>
	/// Sets the GUI label to click, then waits three seconds for the resulting action.
	/// </summary>
	static void Click(string label)
	{
		Engine.GuiClick = label;
		Host.Run("wait 3");
	}

	[Fact]
	public void TheDebugPanelLogsInPostsAndLogsInAgainWithoutDuplicates()
	{
		Boot(false);
		Host.Run("key D");
		Click("Login");
		Click("Post something");

		Assert.Contains("completed level 3, scored 13 600 points", (string)FB.Graph["feed"][0]["caption"]);
		Click("Logout");
		Assert.False(FB.IsLoggedIn);
		Click("Alex Player");
		Assert.True(FB.IsLoggedIn);
		// Logging in again as Alex Player must load exactly one gift and one request, with no
		// duplicates.
		Assert.Single(FacebookManager.Instance.RequestsManager.Gifts);
		Assert.Single(FacebookManager.Instance.RequestsManager.Requests);
		FacebookManager.Instance.CancelLoading();
		Click("Logout");
		Click("Login");
		// Logging out and in again after CancelLoading must still reach LoggedIn.
		Assert.Equal(FacebookStates.LoggedIn, FacebookManager.Instance.State);
	}

	[Fact]
	public void TheDebugPanelPostsAScoreThatGetScoresShows()
	{
		Boot(false);
		Host.Run("key D");
		Click("Login");
		Click("Post Score");
		Click("Get scores");
		// The posted score must show as a gui line Score12 followed by 100.
		Assert.Contains("gui Score12\ngui 100", Host.Run("show"));
	}
}
