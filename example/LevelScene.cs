// The host's builder for the level scene "lvl_01_test" (build index 2) and the prefabs its code loads, as the editor would have serialized them; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BurgerGameObjects;
using UnityEngine;
using SWrap = tk2dSpriteAnimationClip.WrapMode;
using DT = BurgerGameObjects.DifficultObject.ObjectType;
using static MenuScenes;

public static class LevelScene
{
	/// <summary>
	/// Walls and trampolines go on this layer, and the cannon's reflectableLayer mask is 1 &lt;&lt;
	/// 8 = 256.
	/// </summary>
	const int Reflecting = 8;
	// The game's code puts the board at world x 0..580 (a soda's ray runs from x 0): root objects sit CenterX right of the x given here.
	const float CenterX = 290;
	/// <summary>
	/// Built in Register and used later by Build: point as the aiming line's prefab, photo as the
	/// win window's friend line.
	/// </summary>
	static GameObject point, photo;

	public static void Register()
	{
		Prefab("ColorBurger", typeof(ColorBurger), 30);
		// BlowClip raises AnimationEventTriggered on frame 6 of its 10 frames. The other four
		// clips raise none.
		Engine.RegisterPrefab("Animations/EffectsAnimation", new tk2dSpriteAnimation { clips = new[] { TClip("FadeOut", 8, 30, SWrap.Once),
			TClip("FallenBlow", 8, 30, SWrap.Once), TClip("BlowClip", 10, 30, SWrap.Once, 6), TClip("KetchupClip", 10, 30, SWrap.Once), TClip("SpriteClip", 10, 30, SWrap.Once) } });
		// Mine is found by its full name in ColorBurger's assembly. Each piece is registered at
		// "Difficults/" plus its type name, with a trigger sphere of radius 30.
		foreach (var (t, id) in new[] { (typeof(LockBall), DT.LOCK_RED), (typeof(SteelBall), DT.STEEL),
			(typeof(Spikes), DT.SPIKES), (typeof(RoboBall), DT.ROBO), (typeof(ColorBurger).Assembly.GetType("BurgerGameObjects.Mine"), DT.MINE) })
			Difficult(t, id, 30);
		// Radius 0 gives the trampolines no sphere. Each gets instead a trigger box on the
		// reflecting layer.
		Box(Difficult(typeof(RectTrampoline), DT.RECT_TRAMPOLINE, 0), 58, 16, 100, Reflecting).isTrigger = true;
		GameObject tri = Difficult(typeof(TriangleTrampoline), DT.TRIANGLE_TRAMPOLINE, 0);
		Box(tri, 58, 49, 100, Reflecting).isTrigger = true;
		// The tangents of 180 match the 360-degrees-in-2-seconds slope, so z turns at a steady 180
		// degrees per second and loops.
		Anim(tri, true, Curve(Clip("TriangleRotation", 2, WrapMode.Loop), typeof(Transform), "localEulerAngles.z", new Keyframe(0, 0, 180, 180), new Keyframe(2, 360, 180, 180)));
		GameObject core = Difficult(typeof(CoreCannon), DT.CORE_CANNON, 0);
		core.tag = "coreCannon";
		Box(core, 58, 49, 100).isTrigger = true;
		// The ball is a child at z -1 with a kinematic, gravity-free body, so it moves only when
		// its transform is set.
		GameObject ball = Obj("heavy_ball", core.transform, 0, 0, -1, typeof(tk2dSprite), typeof(Rigidbody), typeof(CannonBall));
		ball.rigidbody.isKinematic = true;
		ball.rigidbody.useGravity = false;
		Sphere(ball, 15);
		// The curve drives CannonBall.currentCoreOffset from 0 up to 522 at 1.5 s and back to 0 at
		// 3 s, looping.
		Anim(ball, true, Curve(Clip("heavy_ball_move", 3, WrapMode.Loop), typeof(CannonBall), "currentCoreOffset", new Keyframe(0, 0), new Keyframe(1.5f, 522), new Keyframe(3, 0)));
		core.GetComponent<CoreCannon>().core = ball;
		foreach (Type t in new[] { typeof(HotBurgerBonus), typeof(KetchupBonus), typeof(SpriteBonus), typeof(ColorBonus) })
			Prefab("Bonuses/" + t.Name, t, 30);
		// Not played automatically. When played, it calls DestroyOnAnimationEnd at its end (1 s).
		Anim(Prefab("Bonuses/PizzaBonus", typeof(PizzaBonus), 30), false, Clip("PizzaAnim", 1, WrapMode.Once, (1, "DestroyOnAnimationEnd")));

		// Point and FriendPhoto are created as prefabs but not registered by path, so only the
		// references kept in these fields reach them.
		point = Engine.NewPrefab("Point");
		point.AddComponent<tk2dSprite>();
		photo = Engine.NewPrefab("FriendPhoto");
		BrameroPlayWindFriendPhoto ph = photo.AddComponent<BrameroPlayWindFriendPhoto>();
		photo.AddComponent<tk2dUILayout>();
		ph.tmScore = Text("Score", photo.transform, 0, -40, -1, "");
		GameObject pic = Obj("Photo", photo.transform, 0, 0, -1, typeof(tk2dSpriteFromTexture));
		pic.tag = "FriendFoto";
		ph.scr = pic.GetComponent<tk2dSpriteFromTexture>();
		PressableButton("Btn", photo.transform, 0, -70, photo, "PressAddChip", 120, 60);

		// Registered last, after every prefab Build relies on exists.
		Engine.RegisterScene("lvl_01_test", 2, Build);
	}

	static void Build()
	{
		// Objects present before this build, for example those kept from earlier scenes, are
		// listed so the final shift moves only this scene's new roots.
		List<GameObject> kept = Engine.AllObjects().ToList();
		MainCamera(0, 400, -500);
		GameController gc = Obj("GameController", null, 0, 0, 0, typeof(GameController)).GetComponent<GameController>();
		GameObject game = Obj("Game", null, 0, 0, 0, typeof(GameResources), typeof(GameRules));
		GameRules gr = game.GetComponent<GameRules>();
		// Field sits at x -261, which becomes 29 after the CenterX shift, so rows live in Field's
		// space 29 units right of world zero.
		gc.rowsContainer = Obj("RowsContainer", Obj("Field", null, -261, 0, 0).transform, 0, 300, 0);
		BoxCollider rc = Box(gc.rowsContainer, 580, 49, 1);
		// Local x 261 plus Field's 29 puts the centre at world 290, so the 580-wide box spans the
		// board's 0 to 580. It starts disabled.
		rc.center = new Vector3(261, 0, 0);
		rc.enabled = false;
		// Rows lie between these two heights, 300 and 840.
		gc.bottomBound = Obj("BottomBound", null, 0, 300, 0);
		gc.topBound = Obj("TopBound", null, 0, 840, 0);
		gr.background = Sprite("Background", null, 0, 400, 100);
		gr.topPanel = Sprite("TopPanel", null, 0, 860, -100);
		gr.cell = Sprite("Cell", null, -200, 120, -5);
		// After the shift the walls stand at -65 and 645. Being 130 wide, their inner faces sit
		// exactly at x 0 and 580.
		gr.leftWall = WallAt("LeftWall", -355);
		gr.rightWall = WallAt("RightWall", 355);

		GameObject gun = Obj("Gun", null, 0, 0, 0, typeof(Gun));
		// The gun ends up at x 290. The 580 by 920 box centred at local y 380 covers x 0 to 580
		// and y -80 to 840, the whole field.
		gc.sceneTouchCollider = Box(gun, 580, 920, 10);
		((BoxCollider)gc.sceneTouchCollider).center = new Vector3(0, 380, -95);
		GameObject cg = Obj("Cannon", gun.transform, 0, 0, 0, typeof(tk2dSprite), typeof(Cannon));
		Box(cg, 70, 70, 10).center = new Vector3(0, 5, -110);
		Cannon cannon = cg.GetComponent<Cannon>();
		cannon.speed = 50;
		// The mask holds only the reflecting layer, the one the walls and trampolines use.
		cannon.reflectableLayer = 1 << Reflecting;
		Animator(Sprite("ShootAnimation", cg.transform, 0, 420, -5).gameObject, TClip("Shoot", 8, 30, SWrap.Once));
		cannon.lever = Sprite("Lever", gun.transform, 40, -20, -2).gameObject;
		cannon.underSupports = Sprite("UnderSupports", gun.transform, 0, -40, -1).gameObject;
		cannon.lowerMask = Sprite("LowerMask", gun.transform, 0, -40, -3).gameObject;
		cannon.plusTenText = Obj("PlusTenText", gun.transform, 0, 120, -20, typeof(PlusTen));
		// Not played automatically. When played, it calls OnAnimationCompleted after 1 s.
		Anim(cannon.plusTenText, false, Clip("FadeText", 1, WrapMode.Once, (1, "OnAnimationCompleted")));
		GameObject colorFx = Sprite("ColorBonusEffect", gun.transform, 0, 5, -20).gameObject;
		cannon.colorSpriteAnimator = Animator(colorFx, TClip("ColorClip", 10, 20, SWrap.Once));
		// The event at 0 calls Play with the string "ColorClip", through Clip's "Function:text"
		// form.
		Anim(colorFx, false, Clip("ColorBonus", 0.5f, WrapMode.Once, (0, "Play:ColorClip")));
		Anim(Sprite("Support_0000", null, 0, -30, 2).gameObject, false, Clip("Support", 0.3f, WrapMode.Once));
		GameObject ch = Obj("Crosshair", null, 0, 0, -8, typeof(PointLineRenderer), typeof(Crosshair));
		ch.GetComponent<PointLineRenderer>().pointPrefab = point;
		cannon.crosshair = ch.GetComponent<Crosshair>();
		cannon.crosshair.pointLineRenderer = ch.GetComponent<PointLineRenderer>();
		// Only Pool raises sprite events, on frames 5, 7 and 11. Idle loops, and the rest play
		// once.
		gr.krepaAnimator = Animator(Sprite("Krepa", null, 220, 120, -5).gameObject, TClip("Idle", 8, 10, SWrap.Loop),
			TClip("Pool", 14, 30, SWrap.Once, 5, 7, 11), TClip("Pool_R", 6, 30, SWrap.Once), TClip("Win", 20, 15, SWrap.Once), TClip("Lose", 20, 15, SWrap.Once));

		BonusReceiver br = Obj("BonusReceiver", null, 0, 0, 0, typeof(BonusReceiver)).GetComponent<BonusReceiver>();
		br.burgerRoad = Road("BurgerRoad", br.transform);
		br.spriteRoad = Road("SpriteRoad", br.transform);
		br.pizzaRoad = Road("PizzaRoad", br.transform);
		br.ketchupRoad = Road("KetchupRoad", br.transform);

		// The score text alone gets a fresh, empty font data object.
		Text("ScoreText", null, -230, 860, -150, "0").font = new tk2dFontData();
		gr.remainedText = Text("RemainedText", null, -60, -50, -150, "0");
		Obj("Progress", null, -100, 860, -150, typeof(tk2dClippedSprite), typeof(ProgressBar));
		GameObject stars = Obj("Stars", null, -100, 860, -151, typeof(StarsController));
		for (int i = 1; i <= 3; i++) Sprite("Star" + i, stars.transform, 0, 0, -1);
		gr.starsController = stars.GetComponent<StarsController>();
		gr.bonusButtonsContainer = Obj("BonusButtons", null, -275, -40, -150, typeof(BonusButtonsContainer)).GetComponent<BonusButtonsContainer>();
		Transform bb = gr.bonusButtonsContainer.transform;
		// Each button is stored in its GameRules field and added to the list in one step. The list
		// order is pizza, hot burger, ketchup, cola.
		gr.bonusButtonsContainer.bonusButtons = new List<BonusButton> { (gr.pizzaButton = BonusBtn("PizzaButton", bb, BonusType.PIZZA)),
			(gr.hotBurgerButton = BonusBtn("HotBurgerButton", bb, BonusType.HOT_BURGER)), (gr.ketchupButton = BonusBtn("KetchupButton", bb, BonusType.KETCHUP)),
			(gr.spriteButton = BonusBtn("SpriteButton", bb, BonusType.COLA)) };
		// The three sit at x 110, 180 and 250 before the shift. The active sprite name is the
		// given icon name plus "_active".
		gr.electroLineButton = Purchased("SuperCrosshairButton", 110, BonusType.SUPER_CROSSHAIR, "zaryad");
		gr.colorButton = Purchased("ColorButton", 180, BonusType.COLOR, "color_burger");
		gr.plusTenButton = Purchased("PlusTenButton", 250, BonusType.PLUS_TEN, "dop_burger");
		// Key boxes sit 60 apart at x 100, 160 and 220. Each light is a separate root object one
		// unit nearer (z -151), not a child of its box.
		gc.keyBoxes = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			gc.keyBoxes[i] = Sprite("KeyBox" + (i + 1), null, 100 + 60 * i, 860, -150).gameObject;
			KeyBox kb = gc.keyBoxes[i].AddComponent<KeyBox>();
			kb.number = i + 1;
			kb.light = Obj("KeyLight" + (i + 1), null, 100 + 60 * i, 860, -151, typeof(tk2dSprite), typeof(Renderer)).GetComponent<tk2dSprite>();
		}

		PlaneController plane = Obj("Plane", null, 0, 0, 0, typeof(PlaneController)).GetComponent<PlaneController>();
		plane.tPlane = Sprite("BlackPlane", plane.transform, 0, 400, -200).transform;
		Box(plane.tPlane.gameObject, 640, 960, 10);
		Box(Obj("StorePlane", null, 0, 400, -250, typeof(tk2dSprite), typeof(StorePlane)), 640, 960, 10);
		GameObject lgo = Obj("LetsGo", null, 0, 400, -160, typeof(LetsGoController));
		// The box starts disabled.
		Box(lgo, 640, 200, 10).enabled = false;
		Anim(lgo, false, Clip("LetsGo", 1.5f, WrapMode.Once));
		LetsGoController lg = lgo.GetComponent<LetsGoController>();
		lg.tTape = Obj("Tape", lgo.transform, 0, 0, -1, typeof(tk2dClippedSprite)).transform;
		lg.tFlame = Obj("Flame", lgo.transform, 0, -50, -1, typeof(ParticleSystem)).transform;
		Training tr = Obj("Training", null, 0, 0, 0, typeof(Training)).GetComponent<Training>();
		tr.pointer = Obj("Pointer", tr.transform, 0, 0, -500, typeof(tk2dSprite), typeof(Pointer)).GetComponent<Pointer>();
		tr.traningPlane = Sprite("TrainingPlane", tr.transform, 0, 400, -450).gameObject;
		Box(tr.traningPlane, 640, 960, 10);
		tr.traningPlane.SetActive(false);
		tr.trainingMaps = Obj("TrainingMaps", tr.transform, 0, 0, 0);

		GameObject pause = PressableButton("PauseButton", null, 280, 860, null, "InputButtonPause", 120, 60);
		// The press box is moved forward to z -150 relative to the button.
		pause.GetComponent<BoxCollider>().center = new Vector3(0, 0, -150);
		PauseController pc = pause.AddComponent<PauseController>();
		pc.plane = plane;
		// Each "Name:Message" spec becomes a button that sends Message to the pause menu itself.
		GameObject pm = Window("PauseMenu", typeof(PauseMenu), "Continue:InputButtonContinue", "Repeat:InputButtonRepeate", "Map:InputMap", "Settings:InputButtonSettings");
		pc.pauseMenu = pm.transform;
		PauseMenu pmc = pm.GetComponent<PauseMenu>();
		pmc.controller = pc;
		pmc.game = gr;
		// Full-screen collider under the pause menu, hidden at start.
		pmc.tPauseCollider = Obj("PauseCollider", pm.transform, 0, 0, -20).transform;
		Box(pmc.tPauseCollider.gameObject, 640, 960, 10);
		pmc.tPauseCollider.gameObject.SetActive(false);
		NoLifeController nl = Window("NoLifeWindow", typeof(NoLifeController), "Continue:ButtonContinue", "Another:InputAnotherButton").GetComponent<NoLifeController>();
		nl.plane = plane;
		nl.icon = Sprite("Icon", nl.transform, 0, 120, -5).transform;
		nl.tText = Label("Text", nl.transform, 0, 0, 60).transform;
		nl._upText = Label("UpText", nl.transform, 0, 0, 220).transform;
		nl._middleText = Label("MiddleText", nl.transform, 0, 0, 180).transform;

		// No buttons: the keys below act as this window's controls.
		KeyController kc = Window("KeysMenu", typeof(KeyController)).GetComponent<KeyController>();
		kc.plane = plane;
		kc.tAttempts = Text("Attempts", kc.transform, 0, -150, -5, "0").transform;
		// Stars returns the lit stars at indexes 0 to 2 and the unlit ones at 3 to 5.
		Transform[] st = Stars(kc.transform);
		kc.tStar1Key = st[0]; kc.tStar2Key = st[1]; kc.tStar3Key = st[2];
		kc.tStar1nonActKey = st[3]; kc.tStar2nonActKey = st[4]; kc.tStar3nonActKey = st[5];
		// The lock and its light share a position, with the light one unit in front. The light
		// starts hidden.
		Transform lk = Sprite("Lock", kc.transform, 0, 220, -5).transform, lockLight = Sprite("LockLight", kc.transform, 0, 220, -6).transform;
		lockLight.gameObject.SetActive(false);
		Transform[] keys = new Transform[3], mid = new Transform[3], up = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// Keys sit at x -140, 0 and 140. A null target sends MouseUp to the key itself.
			GameObject k = PressableButton("Key" + (i + 1), kc.transform, -140 + 140 * i, 57, null, "MouseUp", 120, 60);
			// Keys are numbered 1 to 3 in the enum, so index i maps to i + 1.
			k.AddComponent<KeysMenu>().keysWeAreChoise = (KeysMenu.keys)(i + 1);
			AnimEvent ae = k.AddComponent<AnimEvent>();
			keys[i] = k.transform;
			ae.downPartOfKey = mid[i] = Sprite("Midle", k.transform, 0, -20, -1).transform;
			ae.upperPartOfKey = up[i] = Sprite("Up", k.transform, 0, 20, -1).transform;
			ae.tLock = lk;
			ae.light = lockLight;
			// Only the looping KeyAnimation plays on its own. BrokenKeys calls BrokenSound at 0.2
			// s and NonActive at 1 s. OpenedLock calls RightKeySound at 0.2 s, ChangeLock at 0.8 s
			// and RightKey at 1.5 s.
			Anim(k, true, Clip("KeyAnimation", 1, WrapMode.Loop), Clip("BrokenKeys", 1, WrapMode.Once, (0.2f, "BrokenSound"), (1, "NonActive")),
				Clip("OpenedLock", 1.5f, WrapMode.Once, (0.2f, "RightKeySound"), (0.8f, "ChangeLock"), (1.5f, "RightKey")));
		}
		kc.key1 = keys[0]; kc.key2 = keys[1]; kc.key3 = keys[2];
		kc.midle1 = mid[0]; kc.midle2 = mid[1]; kc.midle3 = mid[2];
		kc.up1 = up[0]; kc.up2 = up[1]; kc.up3 = up[2];

		WinMenu w = Window("WinMenu", typeof(WinMenu), "Next:InputButtonNext", "Restart:InputRestartLevel", "Map:InputButtonMap").GetComponent<WinMenu>();
		w.plane = plane;
		Anim(w.gameObject, true, Clip("WinMenuShow", 1, WrapMode.Once, (0, "StartCoroutine")));
		// Training map "1" makes the gun clickable during training and adds a training event
		// invoker on the game controller's object.
		TrainingMap map = Obj("1", tr.trainingMaps.transform, 0, 0, 0, typeof(TrainingMap)).GetComponent<TrainingMap>();
		map.clickableByTraningObjects = new List<ClickableByTraining> { gun.AddComponent<ClickableByTraining>() };
		map.clickableByTraningObjects[0].needToRelocate = true;
		map.invokers = new List<TrainingEventInvoker> { gc.gameObject.AddComponent<TrainingEventInvoker>() };
		GameObject spot = Obj("GunSpot", map.transform, 0, 380, -500);
		// GunSpot's box matches the gun's 580 by 920 touch box and sits on layer 2.
		map.replacedBoxColliders = new List<BoxCollider> { Box(spot, 580, 920, 10, 2) };
		st = Stars(w.transform);
		w.tStar1 = st[0]; w.tStar2 = st[1]; w.tStar3 = st[2];
		w.tStar1nonAct = st[3]; w.tStar2nonAct = st[4]; w.tStar3nonAct = st[5];
		Text("ScoreLabel", w.transform, 0, 160, -5, "0");
		w.tLockSprite = Sprite("LockSprite", w.transform, 0, -170, -5).transform;
		w.tFreePers = Obj("FreePers", w.transform, 0, -170, -5).transform;
		w.tFreePersSprite = Sprite("Sprite", w.tFreePers, 0, 0, -1).transform;
		w.tText = Label("Text", w.tFreePers, 0, 0, -40).transform;
		w.tFreePers.gameObject.SetActive(false);
		w.postButton = Sprite("Post", w.transform, 180, -250, -5).gameObject;
		GameObject panel = Obj("FriendPanel", null, 0, 70, -295, typeof(BrameroFriendPanel));
		// The win window's friend list uses the photo prefab built in Register for its lines.
		BrameroPlayWindowScrollArea area = Obj("ScrollArea", panel.transform, 0, 0, -1, typeof(tk2dUIScrollableArea), typeof(BrameroPlayWindowScrollArea)).GetComponent<BrameroPlayWindowScrollArea>();
		area.scrScrollableArea = area.GetComponent<tk2dUIScrollableArea>();
		area.tLines = Obj("Lines", area.transform, 0, 0, -1).transform;
		area.scrPhoto = photo.GetComponent<BrameroPlayWindFriendPhoto>();
		w.scrFriendPanel = panel.GetComponent<BrameroFriendPanel>();
		w.scrFriendPanel.scrScrolArea = area;
		Window("LoseMenu", typeof(LoseMenu), "Restart:InputButtonResetWhenLose", "Map:PressMapWhenLose").GetComponent<LoseMenu>().plane = plane;
		Window("BuyMenu", typeof(BuyMenu), "Buy:InputButtonBuy", "Restart:InputButtonReset", "Map:PressMapWhenLose").GetComponent<BuyMenu>().plane = plane;
		// Only root objects move, by CenterX (290) on x, so their children follow. Objects that
		// existed before this build stay put.
		foreach (GameObject g in Engine.AllObjects().Except(kept)) if (g.transform.parent == null) g.transform.localPosition += new Vector3(CenterX, 0, 0);
	}

	/// <summary>The pieces row by row, then score, keys and shots left.</summary>
	public static string Board()
	{
		// Without a game controller or its rows container there is nothing to list.
		if (GameController.instance == null || GameController.instance.rowsContainer == null) return "no board\n";
		StringBuilder sb = new StringBuilder();
		// Rows are ordered by number and their pieces by local x. Only direct children with a
		// BurgersGameObject count. Each piece prints as its rounded x followed by its kind.
		foreach (ChipRow row in GameController.getAllRows().OrderBy(r => r.number))
			sb.AppendLine("row " + row.number + ": " + string.Join(", ", row.transform.Cast<Transform>().Select(t => t.GetComponent<BurgersGameObject>())
				.Where(p => p != null).OrderBy(p => p.transform.localPosition.x).Select(p => Mathf.RoundToInt(p.transform.localPosition.x) + " " + Kind(p))));
		return sb.Append("score " + GameRules.SCORE + ", keys " + GameRules.KEYS + ", shots left " + GameRules.burgersRemained + "\n").ToString();
	}

	/// <summary>
	/// A ColorBurger prints its objectType, plus " key" when it holds a key. Any other piece prints
	/// its type name and GetId().
	/// </summary>
	static string Kind(BurgersGameObject p) => p is ColorBurger c ? c.objectType + (c.containsKey ? " key" : "") : p.GetType().Name + " " + p.GetId();

	static void Sphere(GameObject go, float r)
	{
		SphereCollider s = go.AddComponent<SphereCollider>();
		s.radius = r;
		s.isTrigger = true;
	}

	static GameObject Prefab(string path, Type piece, float radius)
	{
		// The prefab is named after the last path segment, so "Bonuses/PizzaBonus" gives
		// "PizzaBonus". A path without '/' yields LastIndexOf -1 and keeps the whole path.
		GameObject go = Engine.NewPrefab(path.Substring(path.LastIndexOf('/') + 1));
		go.AddComponent(piece);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<Renderer>();
		// A radius of 0 or less adds no sphere, which lets a caller fit its own collider.
		if (radius > 0) Sphere(go, radius);
		Engine.RegisterPrefab(path, go);
		return go;
	}

	static GameObject Difficult(Type t, DT id, float radius)
	{
		GameObject go = Prefab("Difficults/" + t.Name, t, radius);
		// GetComponent finds the piece only when t derives from DifficultObject.
		go.GetComponent<DifficultObject>().objectType = id;
		return go;
	}

	static tk2dSprite WallAt(string name, float x)
	{
		GameObject w = Obj(name, null, x, 400, 0, typeof(tk2dSprite), typeof(Wall));
		// The wall is a trigger on the reflecting layer and reaches 200 deep.
		Box(w, 130, 1400, 200, Reflecting).isTrigger = true;
		return w.GetComponent<tk2dSprite>();
	}

	/// <summary>A window in front of the board, scaled in and out, with buttons "Name:Message" sent to its own script.</summary>
	static GameObject Window(string name, Type script, params string[] buttons)
	{
		GameObject go = Obj(name, null, 0, 400, -300, typeof(tk2dSprite), typeof(BrameroScale), script);
		// Buttons stack from y -100 in steps of 70: -100, -170, -240 and -310. Each spec needs a
		// colon to separate name and message.
		for (int i = 0; i < buttons.Length; i++)
			PressableButton(buttons[i].Split(':')[0], go.transform, 0, -100 - 70 * i, go, buttons[i].Split(':')[1], 120, 60);
		return go;
	}

	/// <summary>Three lit stars, then three unlit ones, each with the clip that grows it.</summary>
	static Transform[] Stars(Transform parent) => Enumerable.Range(0, 6)
		.Select(i => Anim(Sprite(i < 3 ? "Star" + (i + 1) : "StarOff" + (i - 2), parent, -110 + 110 * (i % 3), 80, i < 3 ? -6 : -5).gameObject, false, Clip("Star", 0.5f, WrapMode.Once)).transform).ToArray();

	static BonusButton BonusBtn(string name, Transform parent, BonusType type)
	{
		GameObject go = Obj(name, parent, 0, 0, 0, typeof(tk2dSprite), typeof(BonusButton));
		// Bonus buttons get an 80 by 80 press box, larger than the purchased ones' 60 by 60.
		Box(go, 80, 80, 10);
		BonusButton b = go.GetComponent<BonusButton>();
		b.bonusType = type;
		b.buttonSprite = go.GetComponent<tk2dSprite>();
		b.iconSprite = Obj("Icon", go.transform, 0, 0, -1, typeof(tk2dClippedSprite)).GetComponent<tk2dClippedSprite>();
		b.light = Sprite("Light", go.transform, 0, 0, -2);
		return b;
	}

	static PurchasedBonusButton Purchased(string name, float x, BonusType type, string icon)
	{
		GameObject go = Obj(name, null, x, -40, -150, typeof(tk2dSprite), typeof(PurchasedBonusButton));
		Box(go, 60, 60, 10);
		PurchasedBonusButton b = go.GetComponent<PurchasedBonusButton>();
		b.bonusType = type;
		b.buttonSprite = Sprite("Icon", go.transform, 0, 0, -1);
		b.counterText = Text(name.Replace("Button", "Count"), go.transform, 20, -20, -2, "0");
		// The two sprite names differ only by the suffix "_active".
		b.activeSprite = icon + "_active";
		b.inactiveSprite = icon;
		return b;
	}

	static RoadAnimation Road(string name, Transform parent)
	{
		// Each road starts 150 above the BonusReceiver and does not play until asked.
		GameObject r = Obj(name, parent, 0, 150, -30, typeof(tk2dSprite), typeof(RoadAnimation));
		Anim(r, false, Clip("Road", 0.8f, WrapMode.Once));
		return r.GetComponent<RoadAnimation>();
	}

	/// <summary>The clip with a curve that moves a member ("field" or "field.x") of the animated object's component.</summary>
	static AnimationClip Curve(AnimationClip c, Type type, string member, params Keyframe[] keys)
	{
		// An empty path means the curve animates the animated object's own component.
		c.SetCurve("", type, member, new AnimationCurve(keys));
		return c;
	}

	/// <summary>A sprite clip of blank frames; the listed frames raise AnimationEventTriggered.</summary>
	static tk2dSpriteAnimationClip TClip(string name, int frames, float fps, SWrap wrap, params int[] events) => new tk2dSpriteAnimationClip
	{
		name = name, fps = fps, wrapMode = wrap,
		frames = Enumerable.Range(0, frames).Select(i => new tk2dSpriteAnimationFrame { triggerEvent = events.Contains(i) }).ToArray()
	};

	static tk2dSpriteAnimator Animator(GameObject go, params tk2dSpriteAnimationClip[] clips)
	{
		tk2dSpriteAnimator a = go.AddComponent<tk2dSpriteAnimator>();
		// Each call builds its own library, so animators never share clips.
		a.Library = new tk2dSpriteAnimation { clips = clips };
		return a;
	}
}
