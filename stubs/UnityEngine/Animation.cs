// Stand-in for the Unity 4 engine's legacy animation (UnityEngine: Animation, AnimationState, AnimationClip, AnimationEvent), written for this project's host; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time, floatParameter;
		public string functionName, stringParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	public sealed class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float time)
		{
			int i = Array.FindIndex(keys, k => k.time >= time);
			if (i <= 0) return keys[i < 0 ? keys.Length - 1 : 0].value;
			Keyframe a = keys[i - 1], b = keys[i];
			float d = b.time - a.time, s = (time - a.time) / d, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * d * a.outTangent + (3 * s2 - 2 * s3) * b.value + (s3 - s2) * d * b.inTangent;
		}
	}

	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		internal List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) => curves.Add((relativePath, type, propertyName, curve));
		/// <summary>
		/// Here length is a settable property that starts at 1 second. In Unity,
		/// AnimationClip.length is read-only and is worked out from the clip's curves.
		/// </summary>
		public float length { get; set; } = 1;
		public WrapMode wrapMode { get; set; }
		public void AddEvent(AnimationEvent e) { events.Add(e); events.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	public sealed class AnimationState
	{
		internal int plays;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled;
		public float time, speed = 1;
		public int layer;
		public WrapMode wrapMode;
		public float length => clip.length;
		public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] List<AnimationState> states;
		[NonSerialized] internal bool autoPlayed;

		List<AnimationState> States
		{
			get
			{
				if (states == null) states = clips.Select(c => new AnimationState { clip = c, name = c.name }).ToList();
				return states;
			}
		}
		public AnimationState this[string name] => States.FirstOrDefault(s => s.name == name);
		public bool isPlaying => States.Any(s => s.enabled);
		public bool IsPlaying(string name) => this[name]?.enabled == true;
		public bool Play() => Play(clip?.name ?? "");
		public bool Play(string name)
		{
			AnimationState st = this[name];
			if (st == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			autoPlayed = true;
			// This stub stops every other state whatever its layer. Unity's Play defaults to
			// PlayMode.StopSameLayer, which stops only the states on the same layer.
			foreach (AnimationState s in States) if (s != st) Stop(s);
			if (!st.enabled) { st.enabled = true; st.time = st.speed < 0 ? st.length : 0; }
			st.plays++;
			return true;
		}
		public void Stop() { foreach (AnimationState s in States) Stop(s); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) Stop(s); }
		static void Stop(AnimationState s) { if (s.enabled) s.plays++; s.enabled = false; s.time = 0; }

		internal void Tick(float dt)
		{
			if (!autoPlayed) { autoPlayed = true; if (playAutomatically && clip != null && !isPlaying) Play(); }
			foreach (AnimationState s in States.ToList())
			{
				if (!s.enabled) continue;
				WrapMode wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
				float from = s.time, to = from + dt * s.speed, len = s.length;
				int plays = s.plays;
				// PingPong is wrapped exactly like Loop here, so time goes back to zero at the
				// end. In Unity, PingPong plays the clip forward and then backward.
				if ((wrap == WrapMode.Loop || wrap == WrapMode.PingPong) && len > 0)
				{
					for (int guard = 0; guard < 100 && to >= len && Fire(s, plays, from, len, false); guard++) { from = 0; to -= len; }
					if (s.plays == plays && Fire(s, plays, from, to, false)) s.time = to;
				}
				else if (s.speed >= 0 && to >= len || s.speed < 0 && to <= 0)
				{
					if (Fire(s, plays, Math.Min(from, to), Math.Max(from, to), true))
					{
						if (wrap == WrapMode.ClampForever) s.time = s.speed < 0 ? 0 : len;
						else Stop(s);
					}
				}
				else if (Fire(s, plays, Math.Min(from, to), Math.Max(from, to), false)) s.time = to;
				if (s.enabled && !destroyed) Sample(s.clip, s.time);
			}
		}
		// Sets each animated member ("field" or "field.x") of the component at the curve's path to the curve's value at that time.
		void Sample(AnimationClip clip, float time)
		{
			foreach (var (path, type, property, curve) in clip.curves)
			{
				Transform t = path == "" ? transform : transform.Find(path);
				object target = t == null ? null : type == typeof(Transform) ? t : t.GetComponent(type);
				if (target == null) continue;
				string[] p = property.Split('.');
				const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
				System.Reflection.FieldInfo f = target.GetType().GetField(p[0], all);
				System.Reflection.PropertyInfo pr = f == null ? target.GetType().GetProperty(p[0], all) : null;
				object value = curve.Evaluate(time);
				if (p.Length > 1) { Vector3 v = (Vector3)(f != null ? f.GetValue(target) : pr.GetValue(target)); v["xyz".IndexOf(p[1])] = (float)value; value = v; }
				if (f != null) f.SetValue(target, value); else pr.SetValue(target, value);
			}
		}
		bool Fire(AnimationState s, int plays, float from, float to, bool inclusive)
		{
			foreach (AnimationEvent e in s.clip.events.ToList())
			{
				if (e.time < from || e.time > to || !inclusive && e.time == to) continue;
				object arg = null;
				bool any = false;
				foreach (Component c in gameObject.components.ToArray())
				{
					System.Reflection.MethodInfo m = c is MonoBehaviour && !c.destroyed ? Engine.Method(c.GetType(), e.functionName, true) : null;
					if (m == null) continue;
					any = true;
					Type p = m.GetParameters().FirstOrDefault()?.ParameterType;
					arg = p == null ? null : p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter : p == typeof(string) ? e.stringParameter : p == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
					Engine.Call(c, e.functionName, arg, p != null);
				}
				if (!any) Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! " + gameObject.name);
				if (s.plays != plays || destroyed) return false;
			}
			return true;
		}
	}
}
