/*
 * On each enable, starts KeyAnimation at a random normalized time between 0 and 10.
 */
using UnityEngine;

public class RandomKeyAnim : MonoBehaviour {
	
	void OnEnable()
	{
		RandomTimeKeys();
	}
	
	void RandomTimeKeys()
	{
		gameObject.animation["KeyAnimation"].normalizedTime = Random.Range(0.0f,10.0f);
		
	}
	
}
