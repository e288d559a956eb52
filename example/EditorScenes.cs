// The host's builders for the level and queue editors, the old level list, the shop list and the debug tools' scene, set up as the editor would have serialised them; art is a blank placeholder.
using System;
using UnityEngine;
using static MenuScenes;

public static class EditorScenes
{
	/// <summary>
	/// Each name is bound to a build index and to the builder that runs when that scene loads. The
	/// indices 6 to 10 continue from the menu scenes' 0, 1 and 3 to 5 and the level scene's 2.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("LevelEditor", 6, BuildLevelEditor);
		Engine.RegisterScene("QueueEditor", 7, BuildQueueEditor);
		Engine.RegisterScene("Levels", 8, BuildLevels);
		Engine.RegisterScene("Debug", 9, BuildDebug);
		Engine.RegisterScene("Shop", 10, BuildShop);
	}

	/// <summary>The camera (holding the editor script, as ChipRow looks it up there, and the editor's texts and buttons) and the rows' container at the origin, with its GameController.</summary>
	static GameObject Editor(Type editor, out GameObject rows, params string[] buttons)
	{
		// The camera sits at (261, -300) and carries both the editor component and a Console.
		// Every button and text below is parented to it, so their x 440 is relative to the camera.
		GameObject cam = MainCamera(261, -300, 0, editor, typeof(Console));
		rows = Obj("RowsContainer", null, 0, 0);
		// The GameController and the editor are later given this same container, so both work on
		// one set of rows.
		Obj("GameController", null, 0, 0, 0, typeof(GameController)).GetComponent<GameController>().rowsContainer = rows;
		// Buttons stack downward 50 apart and send "on" + name + "Click" to the camera. Open, Save
		// and Play land at y 300, 250 and 200 and send onOpenClick, onSaveClick and onPlayClick.
		for (int i = 0; i < buttons.Length; i++) PressableButton(buttons[i], cam.transform, 440, 300 - 50 * i, cam, "on" + buttons[i] + "Click");
		Text("BallsCount", cam.transform, 440, 150);
		Text("LevelCount", cam.transform, 440, 100);
		return cam;
	}

	/// <summary>
	/// The level editor's column runs Open, Save, Play, then BallsCount at 150, LevelCount at 100
	/// and ColorsCount at 50.
	/// </summary>
	static void BuildLevelEditor()
	{
		LevelEditor e = Editor(typeof(LevelEditor), out GameObject rows, "Open", "Save", "Play").GetComponent<LevelEditor>();
		e.rowsContainer = rows;
		// Find looks only at direct children by name, so it depends on Editor having made
		// BallsCount and LevelCount directly under the camera.
		e.ballsCountText = e.transform.Find("BallsCount").GetComponent<tk2dTextMesh>();
		e.levelCountText = e.transform.Find("LevelCount").GetComponent<tk2dTextMesh>();
		e.colorsCountText = Text("ColorsCount", e.transform, 440, 50);
	}

	static void BuildQueueEditor()
	{
		QueueEditor e = Editor(typeof(QueueEditor), out GameObject rows, "Open", "Save").GetComponent<QueueEditor>();
		e.rowsContainer = rows;
		e.ballsCountText = e.transform.Find("BallsCount").GetComponent<tk2dTextMesh>();
		e.levelCountText = e.transform.Find("LevelCount").GetComponent<tk2dTextMesh>();
		// Num is a prefab, not a scene object, so the numText mesh lives on that prefab.
		GameObject num = Engine.NewPrefab("Num");
		e.numText = num.AddComponent<tk2dTextMesh>();
		string[] queue = { "Plus1", "Minus1", "Plus10", "Minus10" };
		// The names turn "Plus1" into "Queue+1", and each button sends "Button" + "Plus1" +
		// "Click". The four sit at y 0, -50, -100 and -150 under the counters.
		for (int i = 0; i < 4; i++) PressableButton(queue[i].Replace("Plus", "Queue+").Replace("Minus", "Queue-"), e.transform, 440, -50 * i, e.gameObject, "Button" + queue[i] + "Click");
		e.scorePanel = Obj("ScorePanel", null, 700, -500, 0, typeof(StarsTuner));
		e.starsTuner = e.scorePanel.GetComponent<StarsTuner>();
		e.starsTuner.stars = new TunedStar[3];
		TunedStar next = null;
		// Building from Star3 down to Star1 lets each star link to the one made just before it.
		// Star1's nextStar is Star2, Star2's is Star3, and Star3's is null. The x positions come
		// from the inline array: 25.2, 126 and 252.
		for (int i = 2; i >= 0; i--)
		{
			TunedStar s = e.starsTuner.stars[i] = Obj("Star" + (i + 1), e.scorePanel.transform, new[] { 25.2f, 126, 252 }[i], 0, 0, typeof(tk2dSprite), typeof(TunedStar)).GetComponent<TunedStar>();
			s.gameObject.AddComponent<BoxCollider>().size = new Vector3(20, 30, 10);
			s.textMesh = Text("Score", s.transform, 0, -30);
			s.number = i + 1;
			s.nextStar = next;
			// Only Star1 and Star2 (i 0 and 1) are clickable.
			s.clickable = i < 2;
			next = s;
		}
		string[] score = { "Minus100", "Minus10", "Plus10", "Plus100" };
		// These send the bare names (for example "Minus100") to the StarsTuner's object. They are
		// labelled Score-100 to Score+100 and sit at x -60, 60, 180 and 300.
		for (int i = 0; i < 4; i++) PressableButton(score[i].Replace("Plus", "Score+").Replace("Minus", "Score-"), e.scorePanel.transform, -60 + 120 * i, -80, e.scorePanel, score[i]);
		// Both panels are filled while active and then switched off, so the editor starts with
		// them hidden.
		e.scorePanel.SetActive(false);
		e.ballsPerBonusPanel = Obj("BallsPerBonusPanel", null, 700, -700);
		e.ballsPerBonusText = Text("BallsPerBonus", e.ballsPerBonusPanel.transform, 0, 0, 0, "10");
		PressableButton("Bonus+1", e.ballsPerBonusPanel.transform, 120, 0, e.gameObject, "Plus1BallPerBonus");
		PressableButton("Bonus-1", e.ballsPerBonusPanel.transform, -120, 0, e.gameObject, "Minus1BallPerBonus");
		e.ballsPerBonusPanel.SetActive(false);
	}

	/// <summary>The old level list: markers Level001..Level015 (three stars each), its LevelController, the old menu's Play and the map's Progress buttons.</summary>
	static void BuildLevels()
	{
		MainCamera();
		Obj("LevelController", null, 0, 0, 0, typeof(LevelController));
		// The markers form five columns and three rows. For n = 7, (7 - 1) % 5 = 1 gives x -120
		// and (7 - 1) / 5 = 1 gives y 150, and the "000" format names it Level007.
		for (int n = 1; n <= 15; n++)
		{
			// With a null target, Button points the marker at itself, so selectLevel goes to the
			// marker's own scripts, BaseLevel among them.
			GameObject level = PressableButton("Level" + n.ToString("000"), null, -240 + 120 * ((n - 1) % 5), 300 - 150 * ((n - 1) / 5), null, "selectLevel");
			level.AddComponent<BaseLevel>();
			GameObject stars = Obj("stars", level.transform, 0, -40);
			for (int i = 0; i < 3; i++) Obj("star" + i, stars.transform, -30 + 30 * i, 0, 0, typeof(tk2dSprite));
		}
		// Each button's target object is made inline, so the Menu and MapDelegate objects exist
		// only as these receivers.
		PressableButton("Play", null, -100, -300, Obj("Menu", null, 0, 0, 0, typeof(MenuController)), "OnPlayClick");
		PressableButton("Progress", null, 100, -300, Obj("MapDelegate", null, 0, 0, 0, typeof(BrameroMapDelegate)), "PresProgress");
	}

	static void BuildDebug()
	{
		MainCamera();
		Obj("Debug", null, 0, 0, 0, typeof(Console), typeof(BrameroDebug), typeof(BrameroTesterDebug));
		Obj("Test", null, 0, 0, 0, typeof(testScr));
	}

	static void BuildShop()
	{
		MainCamera();
		GameObject go = Obj("Shop", null, 0, 0, 0, typeof(BrameroShop));
		BrameroShop shop = go.GetComponent<BrameroShop>();
		shop.scrScrollableArea = Obj("ScrollArea", go.transform, 0, 0, 0, typeof(tk2dUIScrollableArea)).GetComponent<tk2dUIScrollableArea>();
		shop.tLines = Obj("Lines", go.transform, 0, 0).transform;
		// Both line templates are prefabs kept out of the scene and handed to the shop by
		// reference.
		shop.scrFirstLine = ShopLine("FirstLine");
		shop.scrLine = ShopLine("Line");
		PressableButton("Close", go.transform, 200, 400, go, "Close");
	}

	static BrameroShopLine ShopLine(string name)
	{
		GameObject go = Engine.NewPrefab(name);
		BrameroShopLine line = go.AddComponent<BrameroShopLine>();
		go.AddComponent<tk2dUILayout>();
		line.tmName = Text("Name", go.transform, -150, 0);
		line.tmOpisanie = Text("Description", go.transform, 0, 0);
		line.tmCount = Text("Count", go.transform, 100, 0);
		// Buy1 to Buy3 sit at x 160, 220 and 280 and send PrBtn1 to PrBtn3 to the line's own
		// object.
		for (int i = 1; i <= 3; i++) PressableButton("Buy" + i, go.transform, 100 + 60 * i, 0, go, "PrBtn" + i);
		return line;
	}
}
