// The host's command interface: boots the game and runs one typed command (tap, press, drag, release, key, gui, load, wait, pause, show, board, quit), returning what it prints and what the stand-ins recorded meanwhile.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Filled by the HostLog hook with exception messages only, cleared at Boot and after each
	/// Flush.
	/// </summary>
	static readonly List<string> exceptions = new List<string>();
	/// <summary>
	/// Captured on the first Boot only; later Boots restore from it.
	/// </summary>
	static Dictionary<FieldInfo, object> firstStatics;
	// An active object with one of these components is an open window.
	static readonly Type[] windows = { typeof(BrameroScale), typeof(NarrativeController), typeof(BrameroBackLoadLevel), typeof(GateController), typeof(BrameroFailConnect) };
	/// <summary>
	/// The length of each Records entry when a command starts, so Flush prints only what that
	/// command added.
	/// </summary>
	static int[] counts;
	/// <summary>
	/// ELANManager.Cancels as it stood when the command started.
	/// </summary>
	static int cancels;

	// What the stand-ins record, an output line for each entry.
	static IEnumerable<string>[] Records => new[]
	{
		Engine.OpenedUrls.Select(u => "url " + u),
		Social.Reports.Select(r => "achievement " + r.id + " " + r.progress.ToString(CultureInfo.InvariantCulture)),
		ELANManager.Scheduled.Select(n => "notification " + n.title + ": " + n.message + " in " + n.delay + " s"),
		AndroidTwitterManager.instance.Posts.Select(t => "tweet " + t),
		Chartboost.CBBinding.Interstitials.Select(l => "ad " + l),
		IOSPurchase.Asked.Select(p => "purchase " + p + (IOSPurchase.Paid ? ": paid" : ": unpaid")),
	};

	public static void Boot()
	{
		Engine.Reset();
		ResetStatics();
		exceptions.Clear();
		// Only LogType.Exception entries are kept; other log types are dropped here.
		Engine.HostLog = (message, trace, type) => { if (type == LogType.Exception) exceptions.Add("exception " + message); };
		// Every scene is registered before the first LoadScene.
		MenuScenes.Register();
		LevelScene.Register();
		EditorScenes.Register();
		Engine.LoadScene(MenuScenes.Boot);
		// This runs frames until the main menu is the loaded level and the loading object is
		// inactive. It stops after 6000 frames either way and returns without reporting which case
		// ended it.
		for (int i = 0; i < 6000 && (Application.loadedLevelName != "BrameroMainMenu" || BrameroBackLoadLevel.myThis.thisGo.activeSelf); i++) Engine.Frame();
	}

	// The game's static fields back to their first values, as in a new process: the same value, or a new empty object of the first one's type.
	static void ResetStatics()
	{
		// The first call runs the static constructor of each non-generic type in the game's
		// assembly, so initializers have run. It then records every static field that is neither
		// const nor readonly. Later calls put null, strings, delegates and value types back as
		// recorded. Arrays become new arrays of the same element type and length, with default
		// elements. Any other object becomes a new instance from its parameterless constructor,
		// which may be non-public. For example, a static List captured with three items comes back
		// as a new empty List.
		if (firstStatics == null)
		{
			firstStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(StaticMethods).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) firstStatics[f] = f.GetValue(null);
			}
		}
		else
			foreach (KeyValuePair<FieldInfo, object> p in firstStatics)
				p.Key.SetValue(null, p.Value == null || p.Value is string || p.Value is Delegate || p.Value.GetType().IsValueType ? p.Value
					: p.Value is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : Activator.CreateInstance(p.Value.GetType(), true));
	}

	public static string Run(string command)
	{
		// Splits into at most two parts. "tap Menu/Play" gives the verb "tap" and the argument
		// "Menu/Play", and everything after the first space stays in the argument.
		string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		// Snapshot taken before the command runs, which Flush compares against.
		counts = Records.Select(r => r.Count()).ToArray();
		cancels = ELANManager.Cancels;
		try
		{
			switch (words.Length > 0 ? words[0] : "")
			{
				case "tap":
					// The path is matched from its last segment up through the parents.
					// "Menu/Play" finds an active Play whose parent is Menu, and the path need not
					// reach the root. The first match in AllObjects order wins.
					string[] path = arg.Split('/');
					GameObject go = Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && Matches(g.transform, path, path.Length - 1));
					if (go == null) return "no active object " + arg;
					Engine.Tap(go);
					break;
				case "press": Engine.MouseDown(Point(arg)); Engine.Frame(); break;
				case "drag": Engine.MouseMove(Point(arg)); Engine.Frame(); break;
				case "release": Engine.MouseUp(Point(arg)); Engine.Frame(); break;
				case "key":
					string[] keys = arg.Split('+');
					// The last part may be "click x y". For "LeftControl+click 10 20", LeftControl
					// is pressed, then a mouse press and a release at (10, 20) each get their own
					// frame.
					string click = keys[^1].StartsWith("click ") ? keys[^1].Substring(6) : null;
					// Key names parse ignoring case. An unknown name throws ArgumentException,
					// which the catch below turns into "bad command".
					foreach (string k in click == null ? keys : keys[..^1]) Engine.PressKey(Enum.Parse<KeyCode>(k, true));
					if (click != null) Engine.MouseDown(Point(click));
					Engine.Frame();
					if (click != null) { Engine.MouseUp(Point(click)); Engine.Frame(); }
					break;
				case "gui": Engine.GuiClick = arg; Engine.Frame(); break;
				case "load": Engine.LoadScene(arg); Engine.Frame(); break;
				case "wait": Engine.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "pause": Engine.Pause(true); Engine.Frame(); Engine.Pause(false); break;
				case "show": break;
				case "board": return Flush(LevelScene.Board());
				case "quit": Engine.Quit(); return Flush("quit");
				default: return "unknown command " + command.Trim();
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			// Covers unparsable numbers, unknown key names and a point with fewer than two
			// numbers. Other exception types propagate.
			return "bad command " + command.Trim();
		}
		return Flush(Show());
	}

	static Vector3 Point(string arg)
	{
		// Takes the first two numbers separated by spaces and ignores any further ones.
		float[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		return new Vector3(xy[0], xy[1], 0);
	}

	/// <summary>
	/// Returns true once every segment has matched (i below 0). A null parent before that point
	/// fails the match.
	/// </summary>
	static bool Matches(Transform t, string[] path, int i) => i < 0 || t != null && Name(t.gameObject) == path[i] && Matches(t.parent, path, i - 1);

	static string Name(GameObject go) => go.name.Replace("(Clone)", "");

	static string Show()
	{
		List<GameObject> live = Engine.AllObjects().Where(g => g.activeInHierarchy).ToList();
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevelName);
		// A window is any active object with one of the listed components. Texts come next, with
		// line breaks flattened to spaces, then buttons, then GUI entries.
		foreach (GameObject g in live.Where(g => windows.Any(w => g.GetComponent(w) != null))) s.Append("\nwindow " + Name(g));
		foreach (GameObject g in live)
		{
			string text = g.GetComponent<tk2dTextMesh>()?.text;
			if (!string.IsNullOrEmpty(text)) s.Append("\ntext " + Name(g) + ": " + text.Replace('\n', ' '));
		}
		foreach (GameObject g in live.Where(g => g.GetComponent<tk2dButton>() != null)) s.Append("\nbutton " + Name(g));
		foreach (string g in Engine.Gui) s.Append("\ngui " + g.Replace('\n', ' '));
		return s.ToString();
	}

	static string Flush(string output)
	{
		// When the cancel count changed during the command, the notification baseline (the third
		// Records entry) drops to zero, so the whole notification list is printed rather than only
		// its new tail.
		if (ELANManager.Cancels != cancels) counts[2] = 0;
		// Each record skips the count seen at the start. For example, with two URLs opened before
		// a command and three after it, only the third URL is printed.
		output += string.Concat(Records.SelectMany((r, i) => r.Skip(counts[i])).Select(l => "\n" + l));
		if (exceptions.Count > 0) output += "\n" + string.Join("\n", exceptions);
		exceptions.Clear();
		return output;
	}
}
