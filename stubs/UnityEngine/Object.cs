// Stand-in for the Unity 4 engine's object model (UnityEngine: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour), written for this project's host; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string objName = "";
		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		/// <summary>
		/// Plain reference equality, so a destroyed object does not Equals null here, while Unity's
		/// Equals treats it as null just like ==.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";
		internal Object Copy() { Object o = (Object)MemberwiseClone(); o.id = ++lastId; return o; }
		public static Object Instantiate(Object original) => Engine.Clone(original, null, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, Quaternion.identity);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);
		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroyQueue.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			if (type == typeof(GameObject)) return Engine.AllObjects().Where(g => g.activeInHierarchy).ToArray();
			return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep, asset, selfActive = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; internal set; }
		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type t in types) AddComponent(t);
		}
		public GameObject gameObject => this;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Engine.Refresh(this);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type.IsAbstract || type == typeof(MonoBehaviour)) { Debug.LogError("Cannot add component of type '" + type.Name + "': add a type that derives from it instead."); return null; }
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			Engine.Refresh(this, false);
			return c;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
		public Component GetComponentInChildren(Type type) => Engine.Tree(this, false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Engine.Tree(this, includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(this, method, value, options);
		public void SendMessage(string method, SendMessageOptions options) => Engine.Send(this, method, null, options);
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] p = name.TrimStart('/').Split('/', 2);
				return Engine.AllObjects().Where(g => g.transform.parent == null && g.name == p[0] && g.activeInHierarchy).Select(g => g.transform.Find(p[1])).FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
			}
			return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject?.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(method, value, options);
		public void SendMessage(string method, SendMessageOptions options) => gameObject.SendMessage(method, options);
		public Renderer renderer => gameObject.renderer;
		public Collider collider => gameObject.collider;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Animation animation => gameObject.animation;
		public ParticleSystem particleSystem => gameObject.particleSystem;
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set { if (isEnabled == value) return; isEnabled = value; if (gameObject != null) Engine.Refresh(gameObject, false); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		public static void print(object message) => Debug.Log(message);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value, value != null, false), methodName);
		public void StopCoroutine(string methodName) { foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.name == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true; }
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, due = Time.time + time });
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Quaternion localRot = Quaternion.identity;
		public Quaternion localRotation
		{
			get => localRot;
			set { float m = Mathf.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w); localRot = m < 1e-6f ? Quaternion.identity : new Quaternion(value.x / m, value.y / m, value.z / m, value.w / m); }
		}
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentT; set => SetParent(value, true); }
		void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform t = p; t != null; t = t.parentT) if (t == this) return;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (p != null && p.gameObject.asset) foreach (GameObject g in Engine.Tree(gameObject, true)) g.asset = true;
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.Refresh(gameObject);
		}
		static float Div(float a, float b) => b == 0 ? a : a / b;
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) => Find(path);

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		/// <summary>
		/// Multiplies scales axis by axis and ignores parent rotation; Unity derives lossyScale
		/// from the full world matrix, so results differ under rotated parents.
		/// </summary>
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 l = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? l : parentT.TransformPoint(l);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			Vector3 l = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(l.x, localScale.x), Div(l.y, localScale.y), Div(l.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public void Translate(Vector3 d) => position += rotation * d;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
	}
}
