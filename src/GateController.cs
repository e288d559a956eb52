/*
 * Runs a gate transition between scenes. Show activates the gate and, after 0.5 s, loads either
 * "BrameroEmpty" or the stored next scene asynchronously, then sets
 * BrameroBackLoadLevel.ChangeComplete. Hide plays the gate clip backward and deactivates the
 * object once the same 0.5 s wait ends. LoadEmpty is static, so the last Show decides what the
 * coroutine loads.
 */
using UnityEngine;
using System.Collections;

public class GateController : MonoBehaviour {
	
	public static GateController Instance;
	public GameObject goLights;
	private static bool LoadEmpty;	
	private string NameNextScene;
	void Awake () 
	{
		Instance = this;
		gameObject.SetActive(false);
	}
	
	
	
	public void Show(string _NameNextScene, bool _LoadEmpty)
	{
		// A null name keeps the previous NameNextScene, so a later Show can reuse it.
		if(_NameNextScene != null)
		{
			NameNextScene = _NameNextScene;
		}
		LoadEmpty = _LoadEmpty;
		gameObject.SetActive(true);
		if(_LoadEmpty)
		{
			goLights.SetActive(false);
			animation["GateAnim"].time = 0.01f;
			animation["GateAnim"].speed = 1.0f;
			animation.Play();
		}
		StartCoroutine(AnimationFinished(false));
	}
	
	public void Hide()
	{
		goLights.SetActive(false);
		// Starting at 0.5 with speed -1 plays the clip backward to its start, matching the 0.5 s
		// wait in AnimationFinished.
		animation["GateAnim"].time = 0.5f;
		animation["GateAnim"].speed = -1.0f;
		animation.Play();
		StartCoroutine(AnimationFinished(true));
	}
	
	
	private IEnumerator AnimationFinished(bool _Open)
	{
		yield return new WaitForSeconds(0.5f);
		if(!_Open)
		{
			goLights.SetActive(true);
			AsyncOperation async = null;
			if(LoadEmpty)
			{
				async = Application.LoadLevelAsync("BrameroEmpty");
			}
			else
			{
				async = Application.LoadLevelAsync(NameNextScene);
			}
			yield return async;
		
			BrameroBackLoadLevel.ChangeComplete = true;
		}
		else 
		{
			gameObject.SetActive(false);
		}
	}
	
	private void LigtsOn()
	{
	}
}
