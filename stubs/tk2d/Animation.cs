// Stand-in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dSpriteAnimation, tk2dSpriteAnimationClip, tk2dSpriteAnimationFrame), written for this project's host; not the kit's code.
using System;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	public bool triggerEvent;
}

public class tk2dSpriteAnimationClip
{
	/// <summary>
	/// This enum has only four modes; 2D Toolkit's also offers PingPong, RandomFrame and
	/// RandomLoop.
	/// </summary>
	public enum WrapMode { Loop, LoopSection, Once, Single }

	public string name = "";
	public float fps = 30;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public WrapMode wrapMode = WrapMode.Loop;
	public int loopStart;
}

public class tk2dSpriteAnimation : UnityEngine.Object
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name) => Array.Find(clips, c => c.name == name);
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public int DefaultClipId;
	public bool playAutomatically;
	public float ClipFps;
	public bool Paused;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	tk2dSpriteAnimationClip clip;
	float clipTime;
	int steps;
	bool playing;

	public static tk2dSpriteAnimator AddComponent(GameObject go, tk2dSpriteAnimation anim, int clipId)
	{
		tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
		animator.Library = anim;
		animator.DefaultClipId = clipId;
		return animator;
	}

	public tk2dSpriteAnimationClip DefaultClip => Library != null && DefaultClipId >= 0 && DefaultClipId < Library.clips.Length ? Library.clips[DefaultClipId] : null;
	public tk2dSpriteAnimationClip CurrentClip => clip;
	public bool Playing => playing;
	public bool IsPlaying(string name) => playing && clip.name == name;

	public void Play() => Play(clip ?? DefaultClip);
	public void Play(string name) => Play(Library?.GetClipByName(name));
	public void Play(tk2dSpriteAnimationClip newClip)
	{
		if (newClip == null) return;
		clip = newClip;
		ClipFps = newClip.fps;
		clipTime = steps = 0;
		Paused = false;
		playing = true;
		Step();
	}
	public void Stop() => playing = false;
	public void Pause() => Paused = true;

	void Start()
	{
		if (playAutomatically) Play();
	}

	void Update()
	{
		if (!playing || Paused) return;
		clipTime += Time.deltaTime * ClipFps;
		Step();
	}

	void Step()
	{
		tk2dSpriteAnimationClip c = clip;
		bool loops = c.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop || c.wrapMode == tk2dSpriteAnimationClip.WrapMode.LoopSection;
		int loopStart = c.wrapMode == tk2dSpriteAnimationClip.WrapMode.LoopSection ? c.loopStart : 0;
		while (playing && !Paused && clip == c && steps <= clipTime)
		{
			int i = steps++;
			if (i >= c.frames.Length)
			{
				if (!loops || c.frames.Length <= loopStart)
				{
					playing = false;
					AnimationCompleted?.Invoke(this, c);
					return;
				}
				i = loopStart + (i - loopStart) % (c.frames.Length - loopStart);
			}
			tk2dSpriteAnimationFrame f = c.frames[i];
			tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
			if (sprite != null) sprite.SetSprite(f.spriteCollection ?? sprite.Collection, f.spriteId);
			if (f.triggerEvent) AnimationEventTriggered?.Invoke(this, c, i);
		}
	}
}
