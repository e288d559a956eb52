/*
 * Checks how special board pieces and bonus buttons behave by driving the game through text
 * commands to Host: press, release and tap for input, wait to advance time, and board for a text
 * dump of the rows, shots left, score and keys. Each test starts from Play, which clears saved
 * prefs, stocks the purchased bonuses, boots the host, starts a level through the non-public
 * StaticMethods.PlayLevel, and lets the level settle. Tests then read and change shared singletons
 * such as GameRules.instance and Cannon.instance directly. They rely on the one-at-a-time test
 * runs set by the assembly attribute in AssemblyInfo.cs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BurgerGameObjects;
using UnityEngine;
using Xunit;
using Color = BurgerGameObjects.ColorBurger.ObjectType;

public class BonusTests
{
	// A clean start on the given level, with that many of each purchased bonus in stock, once the level has settled.
	static void Play(int level, int stock = 0)
	{
		// The prefs are wiped before the stock is written, so no saved value from an earlier test
		// carries over, and the wipe cannot erase the stock set next.
		PlayerPrefs.DeleteAll();
		foreach (BonusDataController.Bonuses b in new[] { BonusDataController.Bonuses.ColorBonus, BonusDataController.Bonuses.SuperCrosshairBonus, BonusDataController.Bonuses.PlusTenBonus })
			BonusDataController.SetValue(b, stock);
		Host.Boot();
		// PlayLevel is private and static, so it is found by reflection and invoked with no
		// target, with the level number boxed as its only argument.
		typeof(StaticMethods).GetMethod("PlayLevel", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { level });
		// Four seconds of game time let the level finish appearing before the first board is read.
		Host.Run("wait 4");
	}

	/// <summary>
	/// Presses and releases at the same point. This returns the release output, or the output of a
	/// wait when wait is positive: Tap("15 10", 1) returns the screen one second later.
	/// </summary>
	static string Tap(string xy, float wait = 0)
	{
		Host.Run("press " + xy);
		string screen = Host.Run("release " + xy);
		return wait > 0 ? Host.Run("wait " + wait) : screen;
	}

	/// <summary>
	/// The screen from the tap is dropped; the four-second default lets the shot land and any pops
	/// finish before the board dump is taken.
	/// </summary>
	static string Shoot(string xy, float wait = 4)
	{
		Tap(xy, wait);
		return Host.Run("board");
	}

	// Aims and releases, then runs frames until the shot leaves the cannon.
	static Throwable Fire(string xy)
	{
		// The reference is taken before the tap, so the loop below follows the fired piece
		// whatever the cannon loads next.
		Throwable shot = Cannon.instance.currentThrowable;
		Tap(xy);
		while (!shot.isThrowing) Engine.Frame();
		return shot;
	}

	/// <summary>
	/// Counts BALLS_PER_BONUS pops of one colour so that colour's bonus button fills. UpdateUI then
	/// refreshes the buttons, which the light checks in later tests read.
	/// </summary>
	static void Charge(Color color)
	{
		for (int i = 0; i < GameRules.BALLS_PER_BONUS; i++) GameRules.instance.UpdateCounter(color);
		GameRules.UpdateUI();
	}

	[Fact]
	public void SteelBallIsALandingTarget()
	{
		Play(39);
		Assert.Contains("row 2: 116 SteelBall 207", Host.Run("board"));
		Assert.Contains("row 2: 58 GREEN, 116 SteelBall 207, 174 YELLOW", Shoot("50 500"));
	}

	[Fact]
	public void LockOpensIntoItsColourWhenANeighbourPops()
	{
		Play(15);
		Assert.Contains("row 2: 174 RED, 290 LockBall 203, 348 GREEN", Host.Run("board"));
		Assert.Contains("row 2: 174 RED, 290 RED, 348 GREEN", Shoot("320 500"));
	}

	[Fact]
	public void SpikesEatShotsAndKeepTheMouthShutForTheLastOne()
	{
		Play(24);
		string before = Host.Run("board");
		// Two shots at the spikes, 0.8 s and then 1.2 s apart: the board only loses two shots, so
		// both were eaten and nothing landed.
		Tap("450 500", 0.8f);
		string after = Shoot("450 500", 1.2f);
		Assert.Equal(before.Replace("shots left 15", "shots left 13"), after);
		// Level 24 has more than one Spikes object, so the one under test is picked by its y
		// position.
		Spikes spikes = Object.FindObjectsOfType<Spikes>().Single(s => s.transform.position.y == 643);
		Assert.Equal("kill_spikes_close_mouth", spikes.GetComponent<tk2dSprite>().CurrentSprite.name);
	}

	[Fact]
	public void RoboBallTakesTheColourOfTheShot()
	{
		Play(36);
		Assert.Contains("435 RoboBall 208", Host.Run("board"));
		// The colour is read before firing, because the robo ball is expected to end up as that
		// exact colour at x 435.
		Color shot = ((ColorBurger)Cannon.instance.currentThrowable).objectType;
		Assert.Contains("row 5: 87 RED, 145 RED, 203 GREEN key, 261 GREEN, 319 BLUE key, 377 GREEN, 435 " + shot + "\n", Shoot("450 500"));
	}

	[Fact]
	public void MineSpawnsPiecesAroundIt()
	{
		Play(40);
		Assert.Contains("row 5: 87 Mine 209", Host.Run("board"));
		string board = Shoot("116 594");
		// The regexes accept any colour, since the pieces a mine spawns are checked only by where
		// they appear: x 29 and 87 in row 5, and 58 and 116 in row 6.
		Assert.Matches(@"row 5: 29 [A-Z]+, 87 [A-Z]+, 145 BLUE", board);
		Assert.Matches(@"row 6: 58 [A-Z]+, 116 [A-Z]+\n", board);
	}

	[Fact]
	public void MineInTheTopRowSpawnsAroundItToo()
	{
		Play(40);
		// The mine is moved from row 4 into row 0 at x 464 and set off directly with an Activate
		// message. This checks that spawning beside the top row raises no exception and fills both
		// row 0 and row 1.
		Transform mine = GameController.getRow(4).transform.Cast<Transform>().First(t => t.name.EndsWith("Mine"));
		mine.parent = GameController.getRow(0).transform;
		mine.localPosition = new Vector3(464, 0, mine.localPosition.z);
		mine.gameObject.SendMessage("Activate");
		string board = Host.Run("wait 0.1") + Host.Run("board");
		Assert.DoesNotContain("exception", board);
		Assert.Matches(@"row 0: .*406 YELLOW, 464 [A-Z]+, 522 [A-Z]+\n", board);
		Assert.Matches(@"row 1: .*319 BLUE, 435 [A-Z]+, 493 [A-Z]+\n", board);
	}

	[Fact]
	public void CoreCannonsHeavyBallMovesAndDestroysTheShotItHits()
	{
		Play(45);
		Assert.Contains("row 4: 522 CoreCannon 200\n", Host.Run("board"));
		Transform ball = GameObject.Find("heavy_ball").transform;
		// The heavy ball's x is taken before the shot so the test can show that the ball moved.
		// Twelve shots left and an unchanged cannon row show the shot was used up without landing
		// there.
		float x = ball.position.x;
		string board = Shoot("300 500", 1);
		Assert.NotEqual(x, ball.position.x);
		Assert.Contains("row 4: 522 CoreCannon 200\n", board);
		Assert.Contains("shots left 12", board);
	}

	[Fact]
	public void RectTrampolineReflectsTheShotOffItsTiltedFace()
	{
		Play(30);
		Assert.Contains("row 4: 58 RectTrampoline 202", Host.Run("board"));
		Throwable shot = Fire("87 643");
		// Runs at most 60 frames, stopping once the shot turns downward. The reflected direction
		// must then be about (0.95, -0.30).
		for (int i = 0; i < 60 && shot.throwDir.y > 0; i++) Engine.Frame();
		Assert.InRange(shot.throwDir.x, 0.94f, 0.96f);
		Assert.InRange(shot.throwDir.y, -0.31f, -0.29f);
	}

	[Fact]
	public void HeavyBallPassesThroughARectTrampolineInItsRow()
	{
		Play(63);
		Transform core = Object.FindObjectOfType<CoreCannon>().transform;
		// The core cannon is put at the trampoline's height, so its heavy ball passes through that
		// row; the test only checks that three seconds run without an exception.
		core.position = new Vector3(core.position.x, Object.FindObjectOfType<RectTrampoline>().transform.position.y, core.position.z);
		Assert.DoesNotContain("exception", Host.Run("wait 3"));
	}

	[Fact]
	public void ShotGrazingATrampolineCornerFliesOnToTheBoard()
	{
		Play(30);
		Assert.Contains("row 3: 29 RED, 87 BLUE", Shoot("40 500"));
	}

	[Fact]
	public void TriangleTrampolineTurnsAndReflectsTheShot()
	{
		Play(32);
		TriangleTrampoline triangle = Object.FindObjectsOfType<TriangleTrampoline>().Single(t => t.transform.position.y == 594);
		Assert.Equal(1, triangle.animation["TriangleRotation"].speed);
		float angle = triangle.transform.eulerAngles.z;
		Throwable shot = Fire("120 500");
		Vector3 dir = shot.throwDir;
		// Runs until the direction first changes, at most 60 frames. At that moment the shot must
		// be within 60 units of the triangle, which shows the turn came from the triangle.
		for (int i = 0; i < 60 && shot.throwDir == dir; i++) Engine.Frame();
		Assert.NotEqual(dir, shot.throwDir);
		Assert.InRange(Vector3.Distance(shot.gameObject.transform.position, triangle.transform.position), 0, 60);
		Assert.NotEqual(angle, triangle.transform.eulerAngles.z);
	}

	[Fact]
	public void PoppedColoursFillTheirBonusButton()
	{
		Play(15);
		Shoot("320 500");
		// Five yellow pops half fill the pizza icon: its clip height is 0.5, and the light stays
		// off.
		Assert.Equal(5, GameRules.instance.pizzaBonusBalls);
		Assert.Equal(0.5f, GameRules.instance.pizzaButton.iconSprite.ClipRect.height);
		Assert.False(GameRules.instance.pizzaButton.light.gameObject.activeSelf);
	}

	[Fact]
	public void FullKetchupButtonLoadsKetchupThatClearsItsColumn()
	{
		Play(26);
		Charge(Color.RED);
		Assert.True(GameRules.instance.ketchupButton.light.gameObject.activeSelf);
		// Tapping the full ketchup button shows the KetchupRoad at once; after one second the
		// bonus is in the cannon and the red counter is back at zero.
		Tap("15 190");
		Assert.True(GameObject.Find("KetchupRoad").activeInHierarchy);
		Host.Run("wait 1");
		Assert.IsType<KetchupBonus>(Cannon.instance.currentThrowable);
		Assert.Equal(0, GameRules.instance.ketchupBonusBalls);
		string board = Shoot("310 500");
		Assert.Contains("row 0: 116 GREEN, 174 RED, 348 RED, 406 RED\n", board);
		Assert.Contains("row 4: 116 BLUE key, 174 BLUE, 348 GREEN key\n", board);
		Assert.Contains("score 25", board);
	}

	[Fact]
	public void HotBurgerBlowsItsRadiusOnce()
	{
		Play(26);
		Charge(Color.BLUE);
		Tap("15 100", 1);
		Assert.IsType<HotBurgerBonus>(Cannon.instance.currentThrowable);
		Tap("310 500");
		HashSet<GameObject> blasts = new HashSet<GameObject>();
		// Collects objects named "blow!!!" over 90 frames into a set, so one blast seen on many
		// frames counts once and Single can prove there was exactly one.
		for (int i = 0; i < 90; i++, Engine.Frame()) blasts.UnionWith(Engine.AllObjects().Where(g => g.name == "blow!!!"));
		Assert.Single(blasts);
		string board = Host.Run("wait 2") + Host.Run("board");
		Assert.Contains("row 3: 145 BLUE, 377 GREEN\nrow 4: 116 BLUE key\n", board);
		Assert.Contains("score 49", board);
	}

	[Fact]
	public void PizzaSweepsTheRingBesideItsSlot()
	{
		Play(26);
		Charge(Color.YELLOW);
		Tap("15 10", 1);
		Assert.IsType<PizzaBonus>(Cannon.instance.currentThrowable);
		string board = Shoot("310 500");
		Assert.Contains("row 3: 145 BLUE, 203 YELLOW, 377 GREEN\nrow 4: 116 BLUE key, 174 BLUE\n", board);
		Assert.Contains("score 16", board);
	}

	[Fact]
	public void SodaClearsTheRowItLandsIn()
	{
		Play(30);
		Charge(Color.GREEN);
		Tap("15 280", 1);
		Assert.IsType<SpriteBonus>(Cannon.instance.currentThrowable);
		string board = Shoot("140 643");
		Assert.Contains("row 4: 58 RectTrampoline 202\n", board);
		Assert.Contains("keys 3", board);
	}

	[Fact]
	public void BonusInTheShotQueueIsDealtAndFired()
	{
		Play(13);
		Shoot("310 500", 1);
		Shoot("270 500", 1);
		// After two shots the queue has dealt a soda bonus into the second slot, and tapping at
		// 290 5 must bring it into the current slot.
		Assert.IsType<SpriteBonus>(Cannon.instance.secondThrowable);
		Tap("290 5");
		Assert.IsType<SpriteBonus>(Cannon.instance.currentThrowable);
		string board = Shoot("319 643", 4);
		Assert.Contains("row 4: \n", board);
		Assert.Contains("score 41", board);
	}

	[Fact]
	public void EmptyBonusButtonOpensTheStoreAndAnUnpaidBuyGrantsNothing()
	{
		Play(26);
		string screen = Tap("15 10", 1.5f);
		Assert.Contains("window StorePopUp", screen);
		Assert.Contains("The flying pizza eats the burgers on its way.", screen);
		// Buy asks the purchase stub for the pizza product, but the purchase is never completed,
		// so after Close the counter and the light must stay unchanged.
		Host.Run("tap StorePopUp/Buy");
		Assert.Equal("flyPizza", IOSPurchase.Asked.Last());
		Host.Run("tap StorePopUp/Close");
		Assert.DoesNotContain("window StorePopUp", Host.Run("wait 1.5"));
		Assert.Equal(0, GameRules.instance.pizzaBonusBalls);
		Assert.False(GameRules.instance.pizzaButton.light.gameObject.activeSelf);
	}

	[Fact]
	public void ColourBonusTakesTheColourItHits()
	{
		Play(26, 2);
		// With two colour bonuses in stock, one tap spends exactly one: both the on-screen count
		// and the stored value drop to 1.
		Assert.Contains("ColorCount: 1", Tap("470 -40", 0.6f));
		Assert.Equal(1, BonusDataController.GetValue(BonusDataController.Bonuses.ColorBonus));
		Assert.IsType<ColorBonus>(Cannon.instance.currentThrowable);
		string board = Shoot("310 500");
		Assert.Contains("row 4: 116 BLUE key, 174 BLUE, 348 GREEN key\n", board);
		Assert.Contains("score 25", board);
	}

	[Fact]
	public void SuperCrosshairBouncesTheGuide()
	{
		Play(26, 1);
		Assert.Contains("SuperCrosshairCount: 0", Tap("400 -40"));
		Assert.Equal(0, BonusDataController.GetValue(BonusDataController.Bonuses.SuperCrosshairBonus));
		// A press with no release keeps the aim guide up; with the super crosshair active it
		// bounces into three rays.
		Host.Run("press 90 150");
		Assert.Equal(3, Cannon.instance.crosshair.pointLineRenderer.rays);
	}

	[Fact]
	public void PlusTenGivesTenShotsAndSpendsOnlyWhatItGives()
	{
		Play(26, 2);
		Tap("540 -40");
		// Two taps with two in stock, yet only one is spent and 24 shots remain. The queue plus
		// the two shots the cannon holds outside it must also total 24.
		string screen = Tap("540 -40", 1.5f);
		Assert.Contains("RemainedText: 24", screen);
		Assert.Contains("PlusTenCount: 1", screen);
		Assert.Equal(1, BonusDataController.GetValue(BonusDataController.Bonuses.PlusTenBonus));
		Assert.Equal(24, GameRules.throwableQueue.Count + 2);
	}

	[Fact]
	public void PurchasedBonusWithNoStockOpensTheStore()
	{
		Play(26);
		// With no colour bonus in stock the tap opens the store and the cannon keeps its ordinary
		// burger.
		string screen = Tap("470 -40", 1.5f);
		Assert.Contains("window StorePopUp", screen);
		Assert.Contains("The colour burger matches any colour.", screen);
		Assert.IsType<ColorBurger>(Cannon.instance.currentThrowable);
	}
}
