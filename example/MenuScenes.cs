// The host's builders for the menu scenes (boot, main menu, map, progress, empty) and their window prefabs, set up as the editor would have serialised them; art is a blank placeholder.
using System.Linq;
using UnityEngine;

public static class MenuScenes
{
	public const string Boot = "BrameroBoot";
	// Deep colliders: the stand-in's screen rays start at z = -1000 and the game casts them 100 units.
	const float Deep = 1990;
	static GameObject keep;
	static BrameroOptions options;
	static BrameroAdminBonus bonus;
	static GameObject gift, failConnect;
	static tk2dSprite friendPhoto;
	static BrameroPlayWindFriendPhoto friendLine;

	public static void Register()
	{
		Prefabs();
		Engine.RegisterScene(Boot, 0, BuildBoot);
		Engine.RegisterScene("BrameroMap", 1, BuildMap);
		Engine.RegisterScene("BrameroProgress", 3, BuildProgress);
		Engine.RegisterScene("BrameroMainMenu", 4, BuildMainMenu);
		Engine.RegisterScene("BrameroEmpty", 5, () => MainCamera());
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static tk2dSprite Sprite(string name, Transform parent, float x = 0, float y = 0, bool active = true) => Obj(name, parent, x, y, active).AddComponent<tk2dSprite>();

	static tk2dTextMesh Text(string name, Transform parent) => Obj(name, parent).AddComponent<tk2dTextMesh>();

	static GetText Label(string name, Transform parent, int id)
	{
		GetText label = Text(name, parent).gameObject.AddComponent<GetText>();
		label.id = id;
		return label;
	}

	static tk2dButton Button(string name, Transform parent, GameObject target, string message, int text = -1, bool active = true)
	{
		GameObject go = Sprite(name, parent, 0, 0, active).gameObject;
		if (text >= 0)
		{
			go.AddComponent<tk2dTextMesh>();
			go.AddComponent<GetText>().id = text;
		}
		tk2dButton button = go.AddComponent<tk2dButton>();
		button.targetObject = target;
		button.messageName = message;
		return button;
	}

	static GameObject Box(GameObject go, float w, float h, int layer)
	{
		go.layer = layer;
		go.AddComponent<BoxCollider>().size = new Vector3(w, h, Deep);
		return go;
	}

	static void Clip(GameObject go, string name, float length, params (float time, string function)[] events)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		foreach ((float time, string function) e in events) clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.function });
		Animation animation = go.AddComponent<Animation>();
		animation.AddClip(clip, name);
		animation.clip = clip;
	}

	static GameObject MainCamera(float x = 0, float y = 0)
	{
		GameObject go = Obj("Main Camera", null, x, y);
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		go.AddComponent<tk2dCamera>();
		return go;
	}

	static GameObject Narrative(GameObject go)
	{
		NarrativeController n = go.AddComponent<NarrativeController>();
		go.AddComponent<RewindingDialog>();
		Box(go, 640, 960, 0);
		n.tNarrative = Sprite("Comic", go.transform, 0, 0, false).transform;
		n.tBallon = Obj("Ballon", go.transform, 0, 0, false).transform;
		n.tText = Label("BallonText", n.tBallon, 26).transform;
		n.tBallonFat = Obj("BallonFat", go.transform, 0, 0, false).transform;
		Label("FatText", n.tBallonFat, 28);
		Clip(go, "NarrativeAnim", 16, (1.5f, "OnBigRobotText"), (4.5f, "OffBigRobotText"), (5.5f, "OnBigRobotTextSecondPart"),
			(9.5f, "OffBigRobotText"), (10.5f, "OnFatText"), (14.5f, "OffFatText"), (16, "OnFinished"));
		return go;
	}

	static void Prefabs()
	{
		Engine.RegisterPrefab("lastPict", Narrative(Engine.NewPrefab("lastPict")));

		GameObject go = Engine.NewPrefab("Options");
		Transform t = go.transform;
		options = go.AddComponent<BrameroOptions>();
		Label("Settings", t, 2);
		Label("Music", t, 4);
		Label("Sound", t, 3);
		options.tBurgUp = Sprite("BurgUp", t, 0, 100).transform;
		options.tBurgDown = Sprite("BurgDown", t, 0, 0).transform;
		options.scrSliderUp = Box(Obj("trUp", t, 0, 100), 3, 20, 11).AddComponent<tk2dClippedSprite>();
		options.scrSliderDown = Box(Obj("trDown", t, 0, 0), 3, 20, 11).AddComponent<tk2dClippedSprite>();
		Label("Language", t, 5);
		options.sprEng = Button("Eng", t, go, "LangEngl", 85).GetComponent<tk2dSprite>();
		options.sprRus = Button("Rus", t, go, "LangRus", 86).GetComponent<tk2dSprite>();
		Button("About", t, go, "PressOptAboutGame", 84);
		options.sprClose = Button("Close", t, go, "Close").GetComponent<tk2dSprite>();
		GameObject about = Obj("AboutGame", t);
		about.AddComponent<BrameroSecondOptions>();
		Label("AboutText", about.transform, 84);
		Button("Fb", about.transform, about, "PressFb");
		Button("Tw", about.transform, about, "PressTw");
		Button("MoreGames", about.transform, about, "PressMore", 83);
		Button("Close", about.transform, about, "Close");

		go = Engine.NewPrefab("AdminBonus");
		bonus = go.AddComponent<BrameroAdminBonus>();
		go.AddComponent<BrameroScale>();
		Label("BonusText", go.transform, 47);
		Button("Take", go.transform, go, "PressBtn", 137);

		failConnect = Engine.NewPrefab("FailConnect");
		failConnect.AddComponent<BrameroFailConnect>();
		Label("NoConnection", failConnect.transform, 78);
		Label("TryLater", failConnect.transform, 79);
		Button("Close", failConnect.transform, failConnect, "Close");

		gift = Engine.NewPrefab("GiftWindow");
		BrameroGift window = gift.AddComponent<BrameroGift>();
		Label("GiftsTitle", gift.transform, 70);
		window.arScrSlots = new BrameroGiftSlot[4];
		for (int i = 0; i < 4; i++)
		{
			Transform s = Button("Slot" + (i + 1), gift.transform, gift, "Press0" + (i + 1)).transform;
			BrameroGiftSlot slot = window.arScrSlots[i] = s.gameObject.AddComponent<BrameroGiftSlot>();
			slot.tm = Text("SlotText" + (i + 1), s);
			slot.scrPhoto = Obj("SlotPhoto", s).AddComponent<tk2dSpriteFromTexture>();
			slot.Check = Sprite("Check", s).gameObject;
		}
		Button("Accept", gift.transform, gift, "PressGiftButton", 72);

		friendPhoto = Engine.NewPrefab("FriendPhoto").AddComponent<tk2dSprite>();
		Obj("PhChild", friendPhoto.transform).AddComponent<tk2dSpriteFromTexture>();

		go = Engine.NewPrefab("FriendLine");
		friendLine = go.AddComponent<BrameroPlayWindFriendPhoto>();
		go.AddComponent<tk2dUILayout>();
		friendLine.tmScore = Text("Score", go.transform);
		friendLine.scr = Obj("Photo", go.transform).AddComponent<tk2dSpriteFromTexture>();
		Button("Btn", go.transform, go, "PressAddChip", 69);
	}

	static void BuildBoot()
	{
		GameObject loader = Obj("BrameroBackLoadLevel");
		BrameroBackLoadLevel back = loader.AddComponent<BrameroBackLoadLevel>();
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
		keep.AddComponent<SoundManager>().arClips = Enumerable.Range(0, 64).Select(i => new AudioClip { name = "sound" + i }).ToArray();
		sm.LoadOptions = options;
		sm.scrBonus = bonus;
		sm.goGift = gift;
		sm.goFailConnect = failConnect;

		GameObject gate = Obj("Gate", keep.transform);
		gate.AddComponent<GateController>().goLights = Obj("Lights", gate.transform);
		Clip(gate, "GateAnim", 0.5f);
		sm.goNarrativePref = Narrative(Obj("Narrative", keep.transform, 0, 0, false));

		GameObject cam = Obj("SecondCamera", keep.transform);
		Transform c = cam.transform;
		sm.SecondCamera = cam.AddComponent<Camera>();
		sm.scrUICam = cam.AddComponent<tk2dUICamera>();
		sm.goCamButtons = cam;
		sm.tBrameroBlack = Sprite("Black", c, 0, 0, false).transform;

		GameObject lives = Button("Lives", c, keep, "PressHelpBtn", 57).gameObject;
		life.tmCountCurLife = Text("LivesCount", lives.transform);
		life.goTimeBack = Obj("TimeBack", lives.transform, 0, 0, false);
		life.MapTimeTM = Label("LifeTime", life.goTimeBack.transform, 59);
		tk2dButton progress = Button("Progress", c, keep, "PresProgress");
		sm.sprIcoProgress = progress.GetComponent<tk2dSprite>();
		sm.scrMoreMap = Button("MoreMap", c, keep, "PressMore");
		sm.arSecondCamButtons = new[] { lives, progress.gameObject, sm.scrMoreMap.gameObject };
		foreach (GameObject b in sm.arSecondCamButtons) b.SetActive(false);
		sm.scrMore = Button("More", c, keep, "PressMore");
		sm.Convert = Button("Gifts", c, keep, "PressConvert", 70, false).gameObject;

		GameObject noChip = life.NoChipWindow = Obj("NoChipWindow", c, 0, 0, false);
		Transform n = noChip.transform;
		noChip.AddComponent<BrameroNoChip>();
		Label("NoLives", n, 60);
		Label("WaitLife", n, 61);
		life.TimeTM = Label("Time", n, 59);
		Button("Ask", n, noChip, "PressHelpFriend", 62);
		Button("Buy", n, noChip, "PressBuyChip", 63);
		Button("Close", n, keep, "Close");

		GameObject more = Obj("MoreChip", c);
		BrameroMoreChip moreChip = more.AddComponent<BrameroMoreChip>();
		Label("MoreLives", more.transform, 67);
		moreChip.arMyButtons = new[] { Button("Buy1", more.transform, more, "Buy1Chip", 64), Button("Buy3", more.transform, more, "Buy3Chip", 65),
			Button("Buy5", more.transform, more, "Buy5Chip", 66), Button("Close", more.transform, more, "Close") };

		GameObject store = Obj("StorePopUp", c);
		StorePopUp popUp = sm.scrBuy = store.AddComponent<StorePopUp>();
		popUp.scr = store.AddComponent<BrameroScale>();
		popUp.pict = Sprite("Pict", store.transform).transform;
		popUp.tText = Label("Info", store.transform, 31).transform;
		Button("Buy", store.transform, store, "InputButtonBuy", 31);
		Button("Close", store.transform, store, "InputButtonClose");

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
		menu.BlackCollider = Obj("BlackCollider", t, 0, 0, false);
		Button("Play", t, go, "Play", 1);
		Button("Options", t, go, "PressOptions", 2);
		menu.goFaceBook = Button("Facebook", t, keep, "FBConnect", 75).gameObject;
		Button("FbPage", t, go, "PressFbDown");
		Button("Twitter", t, go, "PressTW");
	}

	static void BuildMap()
	{
		Transform ui = MainCamera(-46, 10).transform;
		BrameroCamAdmin camAdmin = Obj("CamAdmin").AddComponent<BrameroCamAdmin>();
		Box(Obj("Map", null, -46, 10), 40, 50, 10);
		Obj("Start", null, -60, -8);
		LevelsAdmin levels = Obj("LevelsAdmin").AddComponent<LevelsAdmin>();
		levels.scrFinish = Sprite("Finish", null, -46, 30);
		Transform locks = Obj("Locks").transform;
		levels.arLocks = new BrameroLock[100];
		for (int i = 0; i < 100; i++)
		{
			int row = i / 10, col = row % 2 == 0 ? i % 10 : 9 - i % 10;
			GameObject go = Box(Obj((i + 1).ToString(), locks, -58 + col * 3, -8 + row * 4), 1, 1, 9);
			BrameroLock l = levels.arLocks[i] = go.AddComponent<BrameroLock>();
			l.mySprite = go.AddComponent<tk2dSprite>();
			l.arStars = Enumerable.Range(0, 3).Select(s => Sprite("Star" + (s + 1), go.transform, 0, 0, false)).ToArray();
		}
		levels.arSprRoads = Enumerable.Range(1, 10).Select(i => Sprite("Road" + i, null)).ToArray();
		levels.arClouds = Enumerable.Range(1, 10).Select(i => Sprite("Cloud" + i, null).gameObject).ToArray();
		levels.arTCharacters = Enumerable.Range(1, 10).Select(i => Sprite("Character" + i, null).transform).ToArray();
		foreach (Transform ch in levels.arTCharacters)
		{
			Sprite("IcoDown", ch, 0, 0, false);
			Sprite("IcoUp", ch, 0, 0, false);
		}
		BrameroPhoto photo = levels.scrPhoto = Obj("Photo", null, -60, -8).AddComponent<BrameroPhoto>();
		photo.tPhoto = Sprite("PlayerPhoto", null, -60, -8).transform;
		Obj("PhChild", photo.tPhoto).AddComponent<tk2dSpriteFromTexture>();

		GameObject cw = Obj("CharacterWindow", ui);
		BrameroCharacterWindow character = cw.AddComponent<BrameroCharacterWindow>();
		character.sprIcoCharacter = Sprite("Character", cw.transform);
		character.scrText = Label("CharacterText", cw.transform, 120);
		Button("Close", cw.transform, cw, "NeedSleep");

		GameObject pw = Obj("PlayWindow", ui);
		Transform w = pw.transform;
		BrameroPlayWindow play = camAdmin.scrMenu = pw.AddComponent<BrameroPlayWindow>();
		play.arStarsSprites = Enumerable.Range(0, 3).Select(i => Sprite("Star" + (i + 1), w)).ToArray();
		play.tmLevel = Text("LevelTitle", w);
		play.arTextMesh = Enumerable.Range(0, 3).Select(i => Text("BoosterCount" + (i + 1), w)).ToArray();
		play.goFaceBook = Button("Connect", w, pw, "PressFacebookConnect", 75).gameObject;
		play.arMyButtons = new[] { Button("Play", w, pw, "Play", 1), Button("Close", w, pw, "PressClose"),
			play.goFaceBook.GetComponent<tk2dButton>(), Button("Booster1", w, pw, "PressNishtiak1", 97),
			Button("Booster2", w, pw, "PressNishtiak2", 98), Button("Booster3", w, pw, "PressNishtiak3", 99) };
		play.HelpArrow = Sprite("HelpArrow", w, 0, 0, false).gameObject;
		GameObject panel = Obj("FriendPanel", w);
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
		p.BlackCollider = Obj("BlackCollider", t, 0, 0, false);
		Label("Quests", t, 112);
		Button("Back", t, go, "Close", 0);
		for (int i = 0; i < 6; i++)
		{
			string k = (i + 1).ToString();
			Transform q = Obj("Quest" + k, t).transform;
			p.arQuestion[i] = Sprite("Question" + k, q).gameObject;
			p.arScrColbs[i] = Sprite("Colb" + k, q);
			p.arSprIco[i] = Sprite("Ico" + k, q);
			p.arColbsSliders[i] = Obj("Slider" + k, q);
			p.arScrTM[i] = Text("Count" + k, p.arColbsSliders[i].transform);
			p.arClippedSprites[i] = Obj("Fill" + k, p.arColbsSliders[i].transform).AddComponent<tk2dClippedSprite>();
			p.arColbsBtns[i] = Button("Claim" + k, q, go, "PressBtnActivated" + k, 137, false).gameObject;
			Button("Info" + k, q, go, "PressInfo" + k);
		}
		GameObject info = Obj("QuestInfo", t, 0, 0, false);
		Transform s = info.transform;
		BrameroSecondMenu menu = p.scrSecMenu = info.AddComponent<BrameroSecondMenu>();
		menu.sprIco = Sprite("InfoIco", s);
		menu.TMQuest = Text("QuestText", s);
		menu.goSlider = Obj("InfoSlider", s);
		menu.SlidTM = Text("InfoCount", menu.goSlider.transform);
		menu.scrSlider = Obj("InfoFill", menu.goSlider.transform).AddComponent<tk2dClippedSprite>();
		menu.goBtnActivated = Button("InfoClaim", s, info, "PressButtonActivated", 137).gameObject;
		menu.goSocButton = Obj("Social", s);
		Button("Post", menu.goSocButton.transform, go, "PressFC", 81);
		Button("Tweet", menu.goSocButton.transform, go, "PressTW", 82);
		Button("Close", s, info, "Close");
	}
}
