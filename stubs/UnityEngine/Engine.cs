// Stand-in for the Unity 4 engine's player loop (UnityEngine), with the host API that drives it; written for this project's host; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string name; public double due; }
		internal class Scene { public string name; public int index; public Action build; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static List<Scene> scenes = new List<Scene>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Scene pendingLoad;
		static List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		internal static bool building;

		public static List<string> OpenedUrls = new List<string>();
		public static List<string> Log = new List<string>();
		public static bool NetworkOff;
		public static string GuiClick;
		public static List<string> Gui = new List<string>();
		public static Application.LogCallback HostLog;

		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			mouseTarget = tapped = null; objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); prefabs.Clear();
			scenes.Clear(); contacts.Clear(); pendingOps.Clear(); pendingLoad = null; building = false;
			OpenedUrls.Clear(); Log.Clear(); Social.Reports.Clear(); GuiClick = null;
			Time.Reset(); Input.Reset();
			Application.loadedLevelName = "";
		}

		public static void RegisterScene(string name, int buildIndex, Action build) => scenes.Add(new Scene { name = name, index = buildIndex, build = build });
		public static void RegisterPrefab(string resourcesPath, Object prefab) => prefabs[resourcesPath] = prefab;
		public static GameObject NewPrefab(string name) => new GameObject(name) { asset = true };
		public static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed && !g.asset).ToList();

		internal static Scene FindScene(string name) => scenes.FirstOrDefault(s => s.name == name);
		internal static Scene FindScene(int index) => scenes.FirstOrDefault(s => s.index == index);
		internal static AsyncOperation RequestLoad(Scene s, string what)
		{
			if (s == null) { Debug.LogError("Level '" + what + "' couldn't be loaded because it has not been added to the build settings."); return new AsyncOperation { isDone = true }; }
			pendingLoad = s;
			AsyncOperation op = new AsyncOperation();
			pendingOps.Add(op);
			return op;
		}
		public static void LoadScene(string name)
		{
			Scene s = FindScene(name) ?? throw new ArgumentException("no scene " + name);
			Load(s);
		}
		static void Load(Scene s)
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && !g.asset && !g.keep && g.transform.parent == null) DestroyNow(g);
			Application.loadedLevelName = s.name;
			Time.levelStart = Time.timeD;
			building = true;
			try { s.build(); } finally { building = false; }
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour mb in list) if (!mb.destroyed && !mb.awoken && !mb.gameObject.asset && mb.gameObject.activeInHierarchy) { mb.awoken = true; Message(mb, "Awake"); }
			foreach (MonoBehaviour mb in list) Refresh(mb.gameObject, false);
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed && !mb.gameObject.asset && mb.gameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", s.index, true);
		}

		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Live()) if (!mb.started) { mb.started = true; Message(mb, "Start"); }
			MouseEvents();
			// In this stub, FixedUpdate runs exactly once per frame whenever timeScale is above
			// zero. In Unity it can run zero or more times per frame, depending on the fixed
			// timestep and the time that has passed.
			if (Time.timeScale > 0) foreach (MonoBehaviour mb in Live()) if (mb.started) Message(mb, "FixedUpdate");
			Physics.Triggers(contacts);
			foreach (MonoBehaviour mb in Live()) if (mb.started) Message(mb, "Update");
			RunCoroutines();
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (!invokes.Contains(i) || Time.timeD < i.due - 1e-4) continue;
				invokes.Remove(i);
				Call(i.owner, i.name, null, false);
			}
			foreach (Animation a in AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Animation>().ToList()) if (!a.destroyed && a.enabled) a.Tick(Time.deltaTime);
			foreach (MonoBehaviour mb in Live()) if (mb.started) Message(mb, "LateUpdate");
			Gui.Clear();
			// OnGUI is called once per frame here. Unity calls it several times per frame: once
			// for layout and once for each GUI event, such as a repaint or an input event.
			foreach (MonoBehaviour mb in Live()) if (mb.started) Message(mb, "OnGUI");
			GuiClick = null;
			foreach (var d in destroyQueue.ToArray()) if (d.due <= Time.timeD + 1e-4) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			if (pendingLoad != null)
			{
				Scene s = pendingLoad; pendingLoad = null;
				Load(s);
				foreach (AsyncOperation op in pendingOps) op.isDone = true;
				pendingOps.Clear();
			}
			Input.EndFrame();
		}

		public static void Wait(float seconds)
		{
			double end = Time.realD + seconds - 1e-6;
			do Frame(); while (Time.realD < end);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed && mb.awoken) Message(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
		public static void Pause(bool paused) { foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed && mb.awoken) Call(mb, "OnApplicationPause", paused, true); }
		public static void ReloadPrefs() => PlayerPrefs.data = null;

		public static void MouseDown(Vector3 worldPoint) { Input.mousePosition = Camera.ToScreen(worldPoint); Input.held[0] = Input.pendDown[0] = true; }
		public static void MouseMove(Vector3 worldPoint) => Input.mousePosition = Camera.ToScreen(worldPoint);
		public static void MouseUp(Vector3 worldPoint) { Input.mousePosition = Camera.ToScreen(worldPoint); Input.held[0] = false; Input.pendUp[0] = true; }
		public static void PressKey(KeyCode key) => Input.pendKeys.Add(key);
		static GameObject mouseTarget;
		static GameObject UnderMouse() => Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
		static void MouseEvents()
		{
			if (tapped != null) foreach (string m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" }) tapped.SendMessage(m, SendMessageOptions.DontRequireReceiver);
			tapped = null;
			if (Input.GetMouseButtonDown(0)) { mouseTarget = UnderMouse(); mouseTarget?.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); }
			else if (Input.GetMouseButton(0) && mouseTarget != null) mouseTarget.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			if (!Input.GetMouseButtonUp(0) || mouseTarget == null) return;
			GameObject target = mouseTarget; mouseTarget = null;
			target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			if (UnderMouse() == target) target.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
		}
		static GameObject tapped;
		public static void Tap(GameObject go)
		{
			tapped = go;
			Frame();
		}

		static IEnumerable<MonoBehaviour> Live() => behaviours.ToArray().Where(mb => mb.onEnabled && !mb.destroyed && mb.awoken && !mb.gameObject.asset);

		internal static IEnumerable<GameObject> Tree(GameObject go, bool inactive)
		{
			if (go.destroyed || !inactive && !go.activeInHierarchy) yield break;
			yield return go;
			foreach (Transform c in go.transform.children.ToArray()) foreach (GameObject g in Tree(c.gameObject, inactive)) yield return g;
		}

		internal static void Refresh(GameObject go, bool tree = true)
		{
			if (building || go.asset || go.destroyed) return;
			foreach (GameObject g in tree ? Tree(go, true).ToList() : new List<GameObject> { go })
				foreach (Component c in g.components.ToArray())
				{
					if (c is Animation an && !g.activeInHierarchy) an.autoPlayed = false;
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (g.activeInHierarchy && !mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
					bool act = g.activeInHierarchy, on = act && mb.isEnabled && mb.awoken && !mb.destroyed;
					if (on == mb.onEnabled) continue;
					mb.onEnabled = on;
					if (!act) mb.StopAllCoroutines();
					Message(mb, on ? "OnEnable" : "OnDisable");
				}
		}

		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static MethodInfo Method(Type type, string name, bool hasArg)
		{
			if (methods.TryGetValue((type, name, hasArg), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).ToArray();
				m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? ms.FirstOrDefault();
			}
			return methods[(type, name, hasArg)] = m;
		}
		internal static void Message(MonoBehaviour mb, string name) => Call(mb, name, null, false);
		internal static object Call(Component c, string name, object arg, bool hasArg, bool startCoroutine = true)
		{
			MethodInfo m = Method(c.GetType(), name, hasArg);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object r = m.Invoke(c, args);
				if (startCoroutine && r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, name);
				return r;
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return null;
		}
		internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool any = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Method(c.GetType(), name, value != null) != null) { any = true; Call(c, name, value, value != null); }
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = mb, name = name };
			if (routine == null || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine " + name + " couldn't be started on " + mb.name);
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			c.frame = Time.frameCount;
			while (!c.done)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
				if (e.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.wait = e.Current;
				if (c.wait is WaitForSeconds w) c.until = Time.timeD + w.seconds;
				return;
			}
		}
		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed) c.done = true;
				if (c.done) continue;
				if (c.frame != Time.frameCount && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return Time.timeD >= c.until - 1e-4;
				case Coroutine o: return o.done;
				case AsyncOperation a: return a.isDone;
				case WWW w: return w.isDone;
				default: return true;
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is Transform t) o = t.gameObject;
			if (o is GameObject go)
			{
				List<GameObject> all = Tree(go, true).ToList();
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
				foreach (GameObject g in all) { g.destroyed = true; foreach (Component c in g.components) Kill(c); }
				go.transform.parentT?.children.Remove(go.transform);
				objects.RemoveAll(g => g.destroyed);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
					if (mb.awoken) Message(mb, "OnDestroy");
				}
				Kill(c);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				invokes.RemoveAll(i => i.owner == mb);
				foreach (Coroutine r in coroutines) if (r.owner == mb) r.done = true;
			}
		}

		internal static Object Clone(Object original, Vector3? pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { Object o = original.Copy(); o.name = original.name + "(Clone)"; return o; }
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Dup(src, map, null);
			foreach (KeyValuePair<object, object> p in map.ToList())
				if (p.Key is Component s && !(s is Transform))
				{
					CopyFields(s, p.Value, s.GetType(), map);
					if (s is Behaviour b) ((Behaviour)p.Value).isEnabled = b.isEnabled;
				}
			root.name = src.name + "(Clone)";
			root.transform.localPosition = pos ?? src.transform.position;
			root.transform.localRotation = pos.HasValue ? rot : src.transform.rotation;
			Refresh(root);
			return (Object)map[original];
		}
		static GameObject Dup(GameObject s, Dictionary<object, object> map, Transform parent)
		{
			GameObject d = new GameObject(s.name) { tag = s.tag, layer = s.layer, selfActive = s.selfActive };
			map[s] = d; map[s.transform] = d.transform;
			Transform t = d.transform;
			t.localPosition = s.transform.localPosition; t.localRotation = s.transform.localRotation; t.localScale = s.transform.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Component c in s.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.gameObject = d;
					d.components.Add(n);
					if (n is MonoBehaviour mb) behaviours.Add(mb);
					map[c] = n;
				}
			foreach (Transform ch in s.transform.children) if (!ch.destroyed) Dup(ch.gameObject, map, t);
			return d;
		}
		static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			if (!fields.TryGetValue(type, out FieldInfo[] fs))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				// Every instance field not marked NonSerialized is copied, including private
				// fields and dictionaries. Unity's Instantiate copies only the fields its
				// serializer handles, which leaves out private fields without SerializeField and
				// any Dictionary.
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
					list.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.Where(f => (f.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
				fields[type] = fs = list.ToArray();
			}
			foreach (FieldInfo f in fs) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array b = (Array)a.Clone();
				map[v] = b;
				if (!t.GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
				return b;
			}
			if (t.IsGenericType && v is IList l)
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object e in l) n.Add(CopyValue(e, map));
				return n;
			}
			if (t.IsGenericType && v is IDictionary d)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				map[v] = n;
				foreach (DictionaryEntry e in d) n[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return n;
			}
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Namespace?.StartsWith("System") != true)
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
