/*
 * Panel held in a static instance that hides itself in Awake; Active and Deactive only toggle its
 * object.
 */
using UnityEngine;

public class StorePlane : MonoBehaviour {

	public static StorePlane instance;
	
	void Awake()
	{
		instance = this;
		Deactive();
	}
	
	public void Active()
	{
		gameObject.SetActive(true);
	}
	
	public void Deactive()
	{
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
