/*
 * Plays the "Let's go" banner. SetActiveLetsGo plays sound 22 at once and sound 50 after 1 s,
 * enables the collider, plays the animation, unrolls the tape and starts the flame particles.
 * After 1.5 s it runs the optional callback, rolls the tape back and disables the collider.
 */
using UnityEngine;
using System.Collections;

public class LetsGoController : MonoBehaviour {

	public static LetsGoController Instance;
	public Transform tTape;
	public GameObject tText;
	public Transform tLight;
	public Transform tFlame;
	public float wRect;
	
	public delegate void Complate();
	public Complate OnComplate;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void SetActiveLetsGo(Complate OnComplate = null)
	{
        Invoke("InvokeSoundLetsGo", 1.0f);
		SoundManager.SetSound(22);
		this.OnComplate = OnComplate;
		gameObject.collider.enabled = true;
		gameObject.animation.Play();
		PlayTape();
		tFlame.particleSystem.Play();
		StartCoroutine(endCor());
	}
		
        public void InvokeSoundLetsGo()
        {
            SoundManager.SetSound(50);
        }
		private IEnumerator endCor()
		{
			yield return new WaitForSeconds(1.5f);
			// The check is needed because OnComplate defaults to null when no callback is passed.
			if(OnComplate != null)
			{
				OnComplate();
			}
			NonActiveLetsGo();
		}
	
	private void NonActiveLetsGo()
	{
		StartCoroutine(BackMDetach());
		gameObject.collider.enabled = false;
	}
	
	private void PlayTape()
	{
		StartCoroutine(mDetach());
	}
	
	private IEnumerator mDetach()
	{
		// Widens the clip rect in steps of 0.1 from 0 to about 1.1 (float sums drift), so the tape
		// reveals from left to right.
		for(float i = 0; i <= 1.1f; i+=0.1f)
		{
			tTape.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0,0,i,1);
			yield return new WaitForSeconds(0.005f);
		}
	}

	private IEnumerator BackMDetach()
	{
		// This is the reverse of mDetach: the width shrinks from 1.0 to about 0, hiding the tape
		// again.
		for(float i = 1.0f; i >= -0.1f; i-=0.1f)
		{
			tTape.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0,0,i,1);
			yield return new WaitForSeconds(0.005f);
		}
	}
	
	public void PlayLetsGo()
	{
		SetActiveLetsGo(delegate
                        {
		// NonActiveLetsGo starts BackMDetach right after this callback, so PlayLetsGo runs two
		// rollbacks at the same time.
		StartCoroutine(BackMDetach());
						});
	}
}
