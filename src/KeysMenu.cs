/*
 * Each key in the popup holds its own number in keysWeAreChoise and compares it with the shared
 * randomNuber when picked. A correct pick spends a star, grants a life, unlocks the next level if
 * it is locked (or finishes the game on the last level) and plays the lock-opening clip. A wrong
 * pick spends a star and an attempt and plays the broken-key clip. While a picked key slides
 * toward the lock, the static touch flag stays false so no other key reacts.
 */
using UnityEngine;
using System.Collections;

public class KeysMenu : MonoBehaviour {

	public Vector3 AnimKey = new Vector3(0,-200,-3);
	
    public Vector3 start_position;
	
	private KeyController controller;
	/// <summary>
	/// The correct key number, set to 1–3 by KeyController and compared with the integer value of
	/// keysWeAreChoise.
	/// </summary>
	public static int randomNuber = 1;
	
	public static int countAttempts;
	
	/// <summary>
	/// Shared by all keys: Move clears it while a key travels, and only KeyController sets it back
	/// when the popup opens or closes.
	/// </summary>
	public static bool touch = true;
	
	public keys keysWeAreChoise;
	/// <summary>
	/// key_01 starts at 1 so that the values 1, 2 and 3 line up with randomNuber.
	/// </summary>
	public enum keys { key_01 = 1, key_02, key_03 }
	
	public Transform key1;
	public Transform key2;
	public Transform key3;
	public void Update()
	{
	}
	
	public void Start()
	{
		start_position = transform.localPosition;
		controller = KeyController.Instance;
	}
	
	public void OnPressedKey()
    {
		// The two tests are opposites, so exactly one outcome runs per pick.
		if (randomNuber == (int)keysWeAreChoise)
		{
			CorrectKey();
		}
		if (randomNuber != (int)keysWeAreChoise)
		{
			InCorrectKey();
		}
	}
	
	public void CorrectKey()
	{
		Adjust.trackEvent("ADJUST_CORRECT_KEY_EVENT_TOKEN", null);
		KeyController._starsOnMap --;
		controller.currentAttempt ++;
		controller.GenerateAttempts();
		BrameroLifeController.CurCountLife1 ++;
		// The next level is unlocked only if one exists and is still locked; on level 4, for
		// example, level 5 is unlocked, reported and saved.
		if(GameRules.level.number < ProgressPreferences.LEVELS_COUNT)
		{
			if (ProgressPreferences.instance.GetLevel(GameRules.level.number + 1).locked)
			{
				var data = ProgressPreferences.instance.GetLevel(GameRules.level.number + 1);
				data.locked = false;
				GameRules.OnLevelUnlock(GameRules.level.number + 1);
				ProgressPreferences.instance.UpdateProgress(data);
				ProgressPreferences.instance.UpdatePreferences();
			}
		}
		// The last level has no next level, so the full-game completion hook runs instead.
		if (GameRules.level.number == ProgressPreferences.LEVELS_COUNT)
		{
			GameRules.OnFullGameComplete();
		}
		OpenedLock();
	}
	
	public void InCorrectKey()
    {
		Adjust.trackEvent("ADJUST_INCORRECT_KEY_EVENT_TOKEN", null);
		// Unlike CorrectKey, a wrong pick also lowers countAttempts and grants no life.
		KeyController._starsOnMap --;
		countAttempts --;
		controller.currentAttempt ++;
		controller.GenerateAttempts();
		BrokenKey();
	}
	
	
	void OnMouseDown()
    {
		// Press feedback: the key grows to 1.1 and its idle KeyAnimation pauses until OnMouseUp
		// restores both.
		gameObject.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
		gameObject.animation["KeyAnimation"].enabled = false;
	}
	
	void OnMouseUp()
	{
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.animation["KeyAnimation"].enabled = true;
	}
	
	void MouseUp()
	{
		gameObject.transform.localScale = new Vector3(1,1,1);
        if (touch)
		{
			// The slide runs as a coroutine, while OnPressedKey settles the pick straight away.
			StartCoroutine(Move(new Vector3(80, -134, -8), 2.0f, gameObject.transform));
			OnPressedKey();
		}
	}
	
	
    
	
	public void BrokenKey()
	{
		gameObject.animation.Play("BrokenKeys");
	}
	
	public void OpenedLock()
	{
		gameObject.animation.Play("OpenedLock");
	}
	
    
	
    private IEnumerator Move(Vector3 newPos, float time, Transform target)
	{   
        // Speed comes from the distance to the local position passed in, so the key gets there in
        // the given time.
        float speed = (target.localPosition - newPos).magnitude / time;
		// Loops until the local position equals the target, then stops.
		while (target.localPosition != newPos)
		{
            // touch stays false after the key arrives; only KeyController resets it.
            touch = false;
			newPos = new Vector3(80, -134, -8);
			// This moves this object's transform, and MouseUp passes that same transform as
			// target, so the loop condition sees the movement.
			transform.localPosition = Vector3.MoveTowards(target.localPosition, newPos, Time.deltaTime * speed);
			yield return null;
		}
	}
	
}
