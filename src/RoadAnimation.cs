using System;
using UnityEngine;

/// <summary>
/// Plays its object's animation once, then hides the object and calls onAnimationEnded.
/// </summary>
public class RoadAnimation : MonoBehaviour
{
	public Action onAnimationEnded;
	private bool playing;

	public void StartAnimation()
	{
		animation.Play();
		playing = true;
	}

	void Update()
	{
		if (playing && !animation.isPlaying)
		{
			playing = false;
			gameObject.SetActive(false);
			onAnimationEnded();
		}
	}
}
