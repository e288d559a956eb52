/*
 * Drives the key-choice popup. Opening it resets the star icons, blocks scene touches, picks which
 * of the three keys is correct and schedules the star animations. It also shows the backing plane,
 * loads the attempt counters from GameRules.STARS, scales the popup in and puts the keys back in
 * place. KeysMenu instances share state with it through the static fields touch, randomNuber,
 * countAttempts and _starsOnMap. Closing it re-enables scene touches and deactivates the object
 * only after the scale-out finishes.
 */
using UnityEngine;
using System;


public class KeyController : MonoBehaviour {

	public static KeyController Instance;
	public KeysMenu keysMenu;
	public Transform tAttempts;
	public int currentAttempt;
	private int allAtempts = 3;
	public PlaneController plane;
	
	public Transform key1;
	public Transform key2;
	public Transform key3;
	public Transform midle1;
	public Transform midle2;
	public Transform midle3;
	public Transform up1;
	public Transform up2;
	public Transform up3;
	
	public Transform tStar1Key;
	public Transform tStar2Key;
	public Transform tStar3Key;
	
	public Transform tStar1nonActKey;
	public Transform tStar2nonActKey;
	public Transform tStar3nonActKey;
	
	/// <summary>
	/// Stars left to spend on key picks; each KeysMenu pick lowers it, and GenerateAttempts shows
	/// it on the tAttempts label.
	/// </summary>
	public static int _starsOnMap;
	
	void Awake()
	{
		Instance = this;
		// The popup starts hidden until SetActiveKeysMenu runs.
		gameObject.SetActive(false);
	}
	
	public void SetActiveKeysMenu()
    {
		KeysMenu.touch = true;
		_starsOnMap = GameRules.STARS;
		// Unlit stars start at full size and lit stars at zero scale, so the lit ones appear only
		// through the animations that GetStarsKeysMenu plays later.
		tStar1nonActKey.transform.localScale = new Vector3(1,1,transform.localScale.z);
		tStar2nonActKey.transform.localScale = new Vector3(1,1,transform.localScale.z);
		tStar3nonActKey.transform.localScale = new Vector3(1,1,transform.localScale.z);
		
		tStar1Key.transform.localScale = new Vector3(0,0,transform.localScale.z);
		tStar2Key.transform.localScale = new Vector3(0,0,transform.localScale.z);
		tStar3Key.transform.localScale = new Vector3(0,0,transform.localScale.z);
		
		GameController.instance.sceneTouchCollider.enabled = false ;
		// The integer Random.Range excludes its maximum, so the correct key is 1, 2 or 3, matching
		// the KeysMenu.keys values.
		KeysMenu.randomNuber = UnityEngine.Random.Range(1,4);
		InvokeGetStars();
		plane.SetActivePlane();
		ResetCurrentAttempts();
		GenerateAttempts();
		GenerateCountAttempts();
		gameObject.SetActive(true);
		// Once the scale-in finishes, OnShowCallback reports this popup to Training.
		gameObject.GetComponent<BrameroScale>().Init(true, OnShowCallback);
		ResetKeys();
	}
	
	public void OnShowCallback()
	{
		Training.instance.OnInvokerActivated(gameObject);
	}
	
	public void NonActiveKeysMenu()
    {
		KeysMenu.touch = true;
		GameController.instance.sceneTouchCollider.enabled = true ;
		// Back deactivates the object only after the scale-out finishes, so the popup stays
		// visible while it shrinks.
		gameObject.GetComponent<BrameroScale>().Init(false, Back);
		plane.NonActivePlane();
	}
	
	public void Back()
	{
		gameObject.SetActive(false);
	}
	
	public void GenerateCountAttempts()
    {
		KeysMenu.countAttempts = GameRules.STARS;
	}
	
	public void GenerateAttempts()
    {
		tAttempts.GetComponent<tk2dTextMesh>().text = _starsOnMap.ToString();
	}
	
	public void ResetCurrentAttempts()
    {
		currentAttempt = 0;
	}

	void ResetKeys()
	{
		key1.gameObject.SetActive(true);
		key2.gameObject.SetActive(true);
		key3.gameObject.SetActive(true);
		// The three keys are placed 140 units apart on the same row, in front of the popup at z
		// -5.
		key1.localPosition = new Vector3(-140,57,-5);
		key2.localPosition = new Vector3(0,57,-5);
		key3.localPosition = new Vector3(140,57,-5);
		
		midle1.transform.localRotation = Quaternion.identity;
		midle2.transform.localRotation = Quaternion.identity;
		midle3.transform.localRotation = Quaternion.identity;
		up1.transform.localRotation = Quaternion.identity;
		up2.transform.localRotation = Quaternion.identity;
		up3.transform.localRotation = Quaternion.identity;
		key1.transform.localRotation = new Quaternion(0,180,0,0);
		key2.transform.localRotation = new Quaternion(0,180,0,0);
		key3.transform.localRotation = new Quaternion(0,180,0,0);
	}
	
	void InvokeGetStars()
	{
		Invoke("GetStarsKeysMenu", 0.5f);
	}
	
	public void GetStarsKeysMenu()
	{
		// Each threshold is checked on its own, so STARS = 2 plays the first two pairs, and the
		// third pair needs exactly 3.
		if(GameRules.STARS >= 1)
		{
			tStar1Key.animation.Play();
			tStar1nonActKey.animation.Play();
		}
		if(GameRules.STARS >= 2)
		{
			tStar2Key.animation.Play();
			tStar2nonActKey.animation.Play();
		}
		if(GameRules.STARS == 3)
		{
			tStar3Key.animation.Play();
			tStar3nonActKey.animation.Play();
		}
	}
}
