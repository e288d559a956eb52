// The host's builders for the menu scenes (boot, main menu, map, progress, empty) and their window prefabs, set up as the editor would have serialised them; art is a blank placeholder.
using System;
using System.Linq;
using UnityEngine;

public static class MenuScenes
{
	/// <summary>
	/// Host loads the game through this scene name.
	/// </summary>
	public const string Boot = "BrameroBoot";
	// Deep colliders: the stand-in's screen rays start at z = -1000 and the game casts them 100 units.
	const float Deep = 1990;
	/// <summary>
	/// Fields built in Prefabs and BuildBoot and read by later builders. keep is the StaticMethods
	/// object. If BuildBoot has not run, keep is null, and the main menu's Facebook button then
	/// targets itself.
	/// </summary>
	static GameObject keep;
	static BrameroOptions options;
	static BrameroAdminBonus bonus;
	static GameObject gift, failConnect;
	static tk2dSprite friendPhoto;
	static BrameroPlayWindFriendPhoto friendLine;

	public static void Register()
	{
		// Prefabs runs first so options, bonus, gift, failConnect and the friend prefabs exist
		// before any builder hands them out.
		Prefabs();
		Engine.RegisterScene(Boot, 0, BuildBoot);
		Engine.RegisterScene("BrameroMap", 1, BuildMap);
		Engine.RegisterScene("BrameroProgress", 3, BuildProgress);
		Engine.RegisterScene("BrameroMainMenu", 4, BuildMainMenu);
		// The empty scene holds nothing but a camera.
		Engine.RegisterScene("BrameroEmpty", 5, () => MainCamera());
	}

	internal static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, params Type[] types)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so x, y and z are relative to the parent, or
		// world coordinates when it is null.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	internal static tk2dSprite Sprite(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = Obj(name, parent, x, y, z, typeof(tk2dSprite));
		// Passing active false builds the sprite already switched off.
		go.SetActive(active);
		return go.GetComponent<tk2dSprite>();
	}

	internal static tk2dTextMesh Text(string name, Transform parent, float x = 0, float y = 0, float z = 0, string text = "")
	{
		tk2dTextMesh t = Obj(name, parent, x, y, z, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
		t.text = text;
		return t;
	}

	internal static GetText Label(string name, Transform parent, int id, float x = 0, float y = 0)
	{
		GetText label = Text(name, parent, x, y).gameObject.AddComponent<GetText>();
		label.id = id;
		return label;
	}

	internal static tk2dButton Button(string name, Transform parent, float x, float y, GameObject target, string message, int text = -1, bool active = true)
	{
		GameObject go = Sprite(name, parent, x, y, 0, active).gameObject;
		// A text id of 0 or more adds a text mesh and a GetText with that id. The default of -1
		// adds neither, and 0 is a valid id.
		if (text >= 0)
		{
			go.AddComponent<tk2dTextMesh>();
			go.AddComponent<GetText>().id = text;
		}
		tk2dButton button = go.AddComponent<tk2dButton>();
		// With a null target, the message goes to the button's own object.
		button.targetObject = target ?? go;
		button.messageName = message;
		return button;
	}

	// A button that mouse presses reach, through a box w by h and 10 deep.
	internal static GameObject PressableButton(string name, Transform parent, float x, float y, GameObject target, string message, float w = 100, float h = 40)
	{
		GameObject go = Button(name, parent, x, y, target, message).gameObject;
		Box(go, w, h, 10);
		return go;
	}

	internal static BoxCollider Box(GameObject go, float w, float h, float d = Deep, int layer = 0)
	{
		// The layer is set on the whole object and overwrites whatever layer it had.
		go.layer = layer;
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, d);
		return b;
	}

	/// <summary>A legacy clip; an event "Function:text" passes text as its string parameter.</summary>
	internal static AnimationClip Clip(string name, float length, WrapMode wrap, params (float time, string call)[] events)
	{
		AnimationClip c = new AnimationClip { name = name, length = length, wrapMode = wrap };
		// "Play:ColorClip" gives the function Play with the string "ColorClip". Without a colon,
		// ElementAtOrDefault(1) leaves the parameter null.
		foreach (var e in events)
			c.AddEvent(new AnimationEvent { time = e.time, functionName = e.call.Split(':')[0], stringParameter = e.call.Split(':').ElementAtOrDefault(1) });
		return c;
	}

	internal static GameObject Anim(GameObject go, bool auto, params AnimationClip[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		a.clips.AddRange(clips);
		// The first clip becomes the default, so at least one clip must be passed.
		a.clip = clips[0];
		a.playAutomatically = auto;
		return go;
	}

	internal static GameObject MainCamera(float x = 0, float y = 0, float z = 0, params Type[] types)
	{
		GameObject go = Obj("Main Camera", null, x, y, z, types);
		// Tagged MainCamera, which is the tag Unity's Camera.main looks up.
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		go.AddComponent<tk2dCamera>();
		return go;
	}

	static GameObject Narrative(GameObject go)
	{
		NarrativeController n = go.AddComponent<NarrativeController>();
		go.AddComponent<RewindingDialog>();
		Box(go, 640, 960);
		// The comic and both balloons start hidden, and the clip's events show and hide them.
		n.tNarrative = Sprite("Comic", go.transform, 0, 0, 0, false).transform;
		n.tBallon = Obj("Ballon", go.transform).transform;
		n.tBallon.gameObject.SetActive(false);
		n.tText = Label("BallonText", n.tBallon, 26).transform;
		n.tBallonFat = Obj("BallonFat", go.transform).transform;
		n.tBallonFat.gameObject.SetActive(false);
		Label("FatText", n.tBallonFat, 28);
		// The 16-second clip plays on its own. It shows the robot text from 1.5 to 4.5 s, its
		// second part from 5.5 to 9.5 s and the fat text from 10.5 to 14.5 s, then calls
		// OnFinished at 16 s.
		Anim(go, true, Clip("NarrativeAnim", 16, WrapMode.Default, (1.5f, "OnBigRobotText"), (4.5f, "OffBigRobotText"), (5.5f, "OnBigRobotTextSecondPart"),
			(9.5f, "OffBigRobotText"), (10.5f, "OnFatText"), (14.5f, "OffFatText"), (16, "OnFinished")));
		return go;
	}

	static void Prefabs()
	{
		// Only lastPict is registered by path. The other prefabs below are kept in fields and
		// handed out by BuildBoot and BuildMap.
		Engine.RegisterPrefab("lastPict", Narrative(Engine.NewPrefab("lastPict")));

		GameObject go = Engine.NewPrefab("Options");
		Transform t = go.transform;
		options = go.AddComponent<BrameroOptions>();
		Label("Settings", t, 2);
		Label("Music", t, 4);
		Label("Sound", t, 3);
		options.tBurgUp = Sprite("BurgUp", t, 0, 100).transform;
		options.tBurgDown = Sprite("BurgDown", t, 0, 0).transform;
		// Both slider boxes are 3 by 20, at full depth, on layer 11.
		options.scrSliderUp = Box(Obj("trUp", t, 0, 100), 3, 20, Deep, 11).gameObject.AddComponent<tk2dClippedSprite>();
		options.scrSliderDown = Box(Obj("trDown", t, 0, 0), 3, 20, Deep, 11).gameObject.AddComponent<tk2dClippedSprite>();
		Label("Language", t, 5);
		// Each language button's sprite is kept so the options screen can reach it.
		options.sprEng = Button("Eng", t, 0, 0, go, "LangEngl", 85).GetComponent<tk2dSprite>();
		options.sprRus = Button("Rus", t, 0, 0, go, "LangRus", 86).GetComponent<tk2dSprite>();
		Button("About", t, 0, 0, go, "PressOptAboutGame", 84);
		options.sprClose = Button("Close", t, 0, 0, go, "Close").GetComponent<tk2dSprite>();
		GameObject about = Obj("AboutGame", t);
		about.AddComponent<BrameroSecondOptions>();
		Label("AboutText", about.transform, 84);
		Button("Fb", about.transform, 0, 0, about, "PressFb");
		Button("Tw", about.transform, 0, 0, about, "PressTw");
		Button("MoreGames", about.transform, 0, 0, about, "PressMore", 83);
		Button("Close", about.transform, 0, 0, about, "Close");

		go = Engine.NewPrefab("AdminBonus");
		bonus = go.AddComponent<BrameroAdminBonus>();
		go.AddComponent<BrameroScale>();
		Label("BonusText", go.transform, 47);
		Button("Take", go.transform, 0, 0, go, "PressBtn", 137);

		// The failed-connection window's Close button sends Close to the window itself.
		failConnect = Engine.NewPrefab("FailConnect");
		failConnect.AddComponent<BrameroFailConnect>();
		Label("NoConnection", failConnect.transform, 78);
		Label("TryLater", failConnect.transform, 79);
		Button("Close", failConnect.transform, 0, 0, failConnect, "Close");

		gift = Engine.NewPrefab("GiftWindow");
		BrameroGift window = gift.AddComponent<BrameroGift>();
		Label("GiftsTitle", gift.transform, 70);
		window.arScrSlots = new BrameroGiftSlot[4];
		// The four slots send Press01 to Press04 to the gift window. Each has its own text, photo
		// and check mark.
		for (int i = 0; i < 4; i++)
		{
			Transform s = Button("Slot" + (i + 1), gift.transform, 0, 0, gift, "Press0" + (i + 1)).transform;
			BrameroGiftSlot slot = window.arScrSlots[i] = s.gameObject.AddComponent<BrameroGiftSlot>();
			slot.tm = Text("SlotText" + (i + 1), s);
			slot.scrPhoto = Obj("SlotPhoto", s).AddComponent<tk2dSpriteFromTexture>();
			slot.Check = Sprite("Check", s).gameObject;
		}
		Button("Accept", gift.transform, 0, 0, gift, "PressGiftButton", 72);

		// This FriendPhoto prefab goes to the Facebook component in BuildBoot.
		friendPhoto = Engine.NewPrefab("FriendPhoto").AddComponent<tk2dSprite>();
		Obj("PhChild", friendPhoto.transform).AddComponent<tk2dSpriteFromTexture>();

		go = Engine.NewPrefab("FriendLine");
		friendLine = go.AddComponent<BrameroPlayWindFriendPhoto>();
		go.AddComponent<tk2dUILayout>();
		friendLine.tmScore = Text("Score", go.transform);
		friendLine.scr = Obj("Photo", go.transform).AddComponent<tk2dSpriteFromTexture>();
		Button("Btn", go.transform, 0, 0, go, "PressAddChip", 69);
	}

	static void BuildBoot()
	{
		GameObject loader = Obj("BrameroBackLoadLevel");
		BrameroBackLoadLevel back = loader.AddComponent<BrameroBackLoadLevel>();
		// The three loading dots are Point1 to Point3 under the loader.
		back.arPoints = Enumerable.Range(0, 3).Select(i => Sprite("Point" + (i + 1), loader.transform).gameObject).ToArray();
		Label("Loading", loader.transform, 107);

		keep = Obj("StaticMethods");
		StaticMethods sm = keep.AddComponent<StaticMethods>();
		BrameroLifeController life = keep.AddComponent<BrameroLifeController>();
		keep.AddComponent<BrameroSaveLoad>();
		keep.AddComponent<LangXML>();
		keep.AddComponent<PushNatification>();
		keep.AddComponent<GameCenter>();
		keep.AddComponent<social>();
		keep.AddComponent<FacebookManager>();
		keep.AddComponent<FacebookTestGUI>();
		keep.AddComponent<BrameroFacebook>().scrPhotoFriend = friendPhoto;
		// 64 empty clips named sound0 to sound63.
		keep.AddComponent<SoundManager>().arClips = Enumerable.Range(0, 64).Select(i => new AudioClip { name = "sound" + i }).ToArray();
		sm.LoadOptions = options;
		sm.scrBonus = bonus;
		sm.goGift = gift;
		sm.goFailConnect = failConnect;

		GameObject gate = Obj("Gate", keep.transform);
		gate.AddComponent<GateController>().goLights = Obj("Lights", gate.transform);
		Anim(gate, true, Clip("GateAnim", 0.5f, WrapMode.Default));
		// The narrative copy inside keep starts inactive.
		sm.goNarrativePref = Narrative(Obj("Narrative", keep.transform));
		sm.goNarrativePref.SetActive(false);

		GameObject cam = Obj("SecondCamera", keep.transform);
		Transform c = cam.transform;
		sm.SecondCamera = cam.AddComponent<Camera>();
		sm.scrUICam = cam.AddComponent<tk2dUICamera>();
		sm.goCamButtons = cam;
		sm.tBrameroBlack = Sprite("Black", c, 0, 0, 0, false).transform;

		GameObject lives = Button("Lives", c, 0, 0, keep, "PressHelpBtn", 57).gameObject;
		life.tmCountCurLife = Text("LivesCount", lives.transform);
		life.goTimeBack = Obj("TimeBack", lives.transform);
		life.goTimeBack.SetActive(false);
		life.MapTimeTM = Label("LifeTime", life.goTimeBack.transform, 59);
		tk2dButton progress = Button("Progress", c, 0, 0, keep, "PresProgress");
		sm.sprIcoProgress = progress.GetComponent<tk2dSprite>();
		sm.scrMoreMap = Button("MoreMap", c, 0, 0, keep, "PressMore");
		sm.arSecondCamButtons = new[] { lives, progress.gameObject, sm.scrMoreMap.gameObject };
		// Lives, Progress and MoreMap start hidden. More stays visible.
		foreach (GameObject b in sm.arSecondCamButtons) b.SetActive(false);
		sm.scrMore = Button("More", c, 0, 0, keep, "PressMore");
		// Gifts is built inactive through Button's active flag.
		sm.Convert = Button("Gifts", c, 0, 0, keep, "PressConvert", 70, false).gameObject;

		// The no-lives window starts hidden. Its Close button sends Close to keep, not to the
		// window.
		GameObject noChip = life.NoChipWindow = Obj("NoChipWindow", c);
		noChip.SetActive(false);
		Transform n = noChip.transform;
		noChip.AddComponent<BrameroNoChip>();
		Label("NoLives", n, 60);
		Label("WaitLife", n, 61);
		life.TimeTM = Label("Time", n, 59);
		Button("Ask", n, 0, 0, noChip, "PressHelpFriend", 62);
		Button("Buy", n, 0, 0, noChip, "PressBuyChip", 63);
		Button("Close", n, 0, 0, keep, "Close");

		GameObject more = Obj("MoreChip", c);
		BrameroMoreChip moreChip = more.AddComponent<BrameroMoreChip>();
		Label("MoreLives", more.transform, 67);
		moreChip.arMyButtons = new[] { Button("Buy1", more.transform, 0, 0, more, "Buy1Chip", 64), Button("Buy3", more.transform, 0, 0, more, "Buy3Chip", 65),
			Button("Buy5", more.transform, 0, 0, more, "Buy5Chip", 66), Button("Close", more.transform, 0, 0, more, "Close") };

		GameObject store = Obj("StorePopUp", c);
		StorePopUp popUp = sm.scrBuy = store.AddComponent<StorePopUp>();
		popUp.scr = store.AddComponent<BrameroScale>();
		popUp.pict = Sprite("Pict", store.transform).transform;
		popUp.tText = Label("Info", store.transform, 31).transform;
		Button("Buy", store.transform, 0, 0, store, "InputButtonBuy", 31);
		Button("Close", store.transform, 0, 0, store, "InputButtonClose");

		GameObject connect = Obj("FBConnect", c);
		connect.AddComponent<BrameroFBConnectBtn>().scrScale = connect.AddComponent<BrameroScale>();
		Label("FBLoading", connect.transform, 107);
	}

	static void BuildMainMenu()
	{
		MainCamera();
		GameObject go = Obj("MainMenu");
		Transform t = go.transform;
		BrameroMainMenu menu = go.AddComponent<BrameroMainMenu>();
		menu.BlackCollider = Obj("BlackCollider", t);
		menu.BlackCollider.SetActive(false);
		Button("Play", t, 0, 0, go, "Play", 1);
		Button("Options", t, 0, 0, go, "PressOptions", 2);
		menu.goFaceBook = Button("Facebook", t, 0, 0, keep, "FBConnect", 75).gameObject;
		Button("FbPage", t, 0, 0, go, "PressFbDown");
		Button("Twitter", t, 0, 0, go, "PressTW");
	}

	static void BuildMap()
	{
		Transform ui = MainCamera(-46, 10).transform;
		BrameroCamAdmin camAdmin = Obj("CamAdmin").AddComponent<BrameroCamAdmin>();
		// The map's box is 40 by 50 at full depth on layer 10, at the camera's x and y.
		Box(Obj("Map", null, -46, 10), 40, 50, Deep, 10);
		Obj("Start", null, -60, -8);
		LevelsAdmin levels = Obj("LevelsAdmin").AddComponent<LevelsAdmin>();
		levels.scrFinish = Sprite("Finish", null, -46, 30);
		Transform locks = Obj("Locks").transform;
		levels.arLocks = new BrameroLock[100];
		// The 100 locks sit on a zigzag path of ten rows.
		for (int i = 0; i < 100; i++)
		{
			// Even rows run left to right and odd rows right to left. For i = 13, row 1 is odd, so
			// col = 9 - 3 = 6.
			int row = i / 10, col = row % 2 == 0 ? i % 10 : 9 - i % 10;
			// Continuing i = 13: x = -58 + 6 * 3 = -40 and y = -8 + 1 * 4 = -4, and the lock is
			// named "14". Each lock is a 1 by 1 box on layer 9.
			GameObject go = Box(Obj((i + 1).ToString(), locks, -58 + col * 3, -8 + row * 4), 1, 1, Deep, 9).gameObject;
			BrameroLock l = levels.arLocks[i] = go.AddComponent<BrameroLock>();
			l.mySprite = go.AddComponent<tk2dSprite>();
			// Each lock's three stars start hidden.
			l.arStars = Enumerable.Range(0, 3).Select(s => Sprite("Star" + (s + 1), go.transform, 0, 0, 0, false)).ToArray();
		}
		// Roads, clouds and characters are ten each, all root sprites at the origin.
		levels.arSprRoads = Enumerable.Range(1, 10).Select(i => Sprite("Road" + i, null)).ToArray();
		levels.arClouds = Enumerable.Range(1, 10).Select(i => Sprite("Cloud" + i, null).gameObject).ToArray();
		levels.arTCharacters = Enumerable.Range(1, 10).Select(i => Sprite("Character" + i, null).transform).ToArray();
		foreach (Transform ch in levels.arTCharacters)
		{
			Sprite("IcoDown", ch, 0, 0, 0, false);
			Sprite("IcoUp", ch, 0, 0, 0, false);
		}
		BrameroPhoto photo = levels.scrPhoto = Obj("Photo", null, -60, -8).AddComponent<BrameroPhoto>();
		photo.tPhoto = Sprite("PlayerPhoto", null, -60, -8).transform;
		Obj("PhChild", photo.tPhoto).AddComponent<tk2dSpriteFromTexture>();

		GameObject cw = Obj("CharacterWindow", ui);
		BrameroCharacterWindow character = cw.AddComponent<BrameroCharacterWindow>();
		character.sprIcoCharacter = Sprite("Character", cw.transform);
		character.scrText = Label("CharacterText", cw.transform, 120);
		Button("Close", cw.transform, 0, 0, cw, "NeedSleep");

		GameObject pw = Obj("PlayWindow", ui);
		Transform w = pw.transform;
		BrameroPlayWindow play = camAdmin.scrMenu = pw.AddComponent<BrameroPlayWindow>();
		play.arStarsSprites = Enumerable.Range(0, 3).Select(i => Sprite("Star" + (i + 1), w)).ToArray();
		play.tmLevel = Text("LevelTitle", w);
		play.arTextMesh = Enumerable.Range(0, 3).Select(i => Text("BoosterCount" + (i + 1), w)).ToArray();
		play.goFaceBook = Button("Connect", w, 0, 0, pw, "PressFacebookConnect", 75).gameObject;
		// The order is Play, Close, Connect, then Booster1 to Booster3.
		play.arMyButtons = new[] { Button("Play", w, 0, 0, pw, "Play", 1), Button("Close", w, 0, 0, pw, "PressClose"),
			play.goFaceBook.GetComponent<tk2dButton>(), Button("Booster1", w, 0, 0, pw, "PressNishtiak1", 97),
			Button("Booster2", w, 0, 0, pw, "PressNishtiak2", 98), Button("Booster3", w, 0, 0, pw, "PressNishtiak3", 99) };
		play.HelpArrow = Sprite("HelpArrow", w, 0, 0, 0, false).gameObject;
		GameObject panel = Obj("FriendPanel", w);
		// One statement chains three steps: it builds the panel component, stores it in the play
		// window, and links the Friends scroll area to it.
		BrameroPlayWindowScrollArea area = (play.scrFriendPanel = panel.AddComponent<BrameroFriendPanel>()).scrScrolArea = Obj("Friends", panel.transform).AddComponent<BrameroPlayWindowScrollArea>();
		area.scrScrollableArea = area.gameObject.AddComponent<tk2dUIScrollableArea>();
		area.tLines = Obj("Lines", area.transform).transform;
		area.scrPhoto = friendLine;
	}

	static void BuildProgress()
	{
		MainCamera();
		GameObject go = Obj("Progress");
		Transform t = go.transform;
		BrameroProgress p = go.AddComponent<BrameroProgress>();
		p.BlackCollider = Obj("BlackCollider", t);
		p.BlackCollider.SetActive(false);
		Label("Quests", t, 112);
		// Uses text id 0, which is a valid id for Button.
		Button("Back", t, 0, 0, go, "Close", 0);
		// The loop writes into the progress component's arrays at indexes 0 to 5, so each needs at
		// least six slots.
		for (int i = 0; i < 6; i++)
		{
			string k = (i + 1).ToString();
			Transform q = Obj("Quest" + k, t).transform;
			// Parts are named with k from 1 to 6, one set per quest, for example Question1, Colb1
			// and Slider1.
			p.arQuestion[i] = Sprite("Question" + k, q).gameObject;
			p.arScrColbs[i] = Sprite("Colb" + k, q);
			p.arSprIco[i] = Sprite("Ico" + k, q);
			p.arColbsSliders[i] = Obj("Slider" + k, q);
			p.arScrTM[i] = Text("Count" + k, p.arColbsSliders[i].transform);
			p.arClippedSprites[i] = Obj("Fill" + k, p.arColbsSliders[i].transform).AddComponent<tk2dClippedSprite>();
			// Claim buttons start inactive and send PressBtnActivated1 to PressBtnActivated6 to
			// the progress object.
			p.arColbsBtns[i] = Button("Claim" + k, q, 0, 0, go, "PressBtnActivated" + k, 137, false).gameObject;
			Button("Info" + k, q, 0, 0, go, "PressInfo" + k);
		}
		GameObject info = Obj("QuestInfo", t);
		info.SetActive(false);
		Transform s = info.transform;
		BrameroSecondMenu menu = p.scrSecMenu = info.AddComponent<BrameroSecondMenu>();
		menu.sprIco = Sprite("InfoIco", s);
		menu.TMQuest = Text("QuestText", s);
		menu.goSlider = Obj("InfoSlider", s);
		menu.SlidTM = Text("InfoCount", menu.goSlider.transform);
		menu.scrSlider = Obj("InfoFill", menu.goSlider.transform).AddComponent<tk2dClippedSprite>();
		menu.goBtnActivated = Button("InfoClaim", s, 0, 0, info, "PressButtonActivated", 137).gameObject;
		menu.goSocButton = Obj("Social", s);
		Button("Post", menu.goSocButton.transform, 0, 0, go, "PressFC", 81);
		Button("Tweet", menu.goSocButton.transform, 0, 0, go, "PressTW", 82);
		Button("Close", s, 0, 0, info, "Close");
	}
}
