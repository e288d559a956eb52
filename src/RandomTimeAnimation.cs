/*
 * On each enable, starts ButtonAnim at a random normalized time between 0 and 10.
 */
using UnityEngine;

public class RandomTimeAnimation : MonoBehaviour {
	
	void OnEnable()
	{
		RandomStartTime();		
	}
	
	public void RandomStartTime()
	{
		animation["ButtonAnim"].normalizedTime = Random.Range(0.0f,10.0f);
	
	}

}
