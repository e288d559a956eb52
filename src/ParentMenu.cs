/*
 * Base class for popup menus. Awake hides the menu and finds GameRules on the object named "Game".
 * Showing a menu blocks scene touches, shows the backing plane and scales the menu in. Hiding it
 * reverses this: a WinMenu closes its friend panel, and other menus scale out and return to the
 * map. The button handlers chain restarts, map exits, the next level and key purchases, usually
 * through 0.3 s Invoke delays that let the scale-out finish first.
 */
using System;
using UnityEngine;

public class ParentMenu : MonoBehaviour
{
	private GameRules gameRules;
	
	public KeysMenu keysMenu;
	public PlaneController plane;
	public LetsGoController letsGoController;
	
	public void Awake()
	{
		gameObject.SetActive(false);
		// A GameObject named "Game" with a GameRules component must exist when this runs, and
		// InvokeLetsGo uses what is found here.
		gameRules = GameObject.Find("Game").GetComponent<GameRules>();
	}
	public void NonActiveMenu()
	{
		GameController.instance.sceneTouchCollider.enabled = true;
		// GetType gives the runtime subclass, so a WinMenu closes its friend panel, while other
		// menus scale out and then call ToMapAndSleep.
		if(GetType().Equals(typeof(WinMenu)))
		{
			WinMenu.Instance.scrFriendPanel.Init(false, WinMenu.Instance.CloseSocialPanel);
		}
		else
		{
			gameObject.GetComponent<BrameroScale>().Init(false, ToMapAndSleep);
		}
		plane.NonActivePlane();
	}
	public void ActiveMenu()
	{
		GameController.instance.sceneTouchCollider.enabled = false;
		gameObject.SetActive(true);
		plane.SetActivePlane();
		// Every subclass uses WinMenu.Instance.StartRun as its show callback, so a WinMenu
		// instance must exist.
		gameObject.GetComponent<BrameroScale>().Init(true, WinMenu.Instance.StartRun);
	}
	
	public void SetActiveMenu()
	{
		if(GetType().Equals(typeof(WinMenu)) || GetType().Equals(typeof(LoseMenu)))
		{
			print("Win or Lose");
			ActiveMenu();
			// The interstitial shows only on even level numbers, for example levels 2 and 4 but
			// not 3.
			if(GameRules.level.number%2 == 0)
			{
				print(GameRules.level.number + "ADVART!!!!!!");
				Chartboost.CBBinding.showInterstitial(null);
			}
		}
		else
		{
			ActiveMenu();
		}
	}
	
	public void NonActiveMenuForReset()
	{
		GameController.instance.sceneTouchCollider.enabled = true;
		gameObject.GetComponent<BrameroScale>().Init(false, Sleep);
		plane.NonActivePlane();
	}
	
	public void InputButtonResetWhenLose()
	{
		// With zero lives the store opens and the life controller restarts instead of the level
		// resetting.
		if(BrameroLifeController.CurCountLife1 == 0)
		{
			StorePlane.instance.Active();
			NonActiveMenuForReset();
			BrameroLifeController.myThis.Init();
		}
		else
		{
			InputButtonReset();
		}
	}
	
	public void InvokeLetsGo()
	{
		GameController.ResetAll();
		gameRules.OnRestart();
	}
	
	public void InputButtonNext()
	{
		// On the last level, Next scales the menu out and, after 0.3 s, instantiates the
		// "lastPict" prefab from Resources instead of going to the map.
		if(GameRules.level.number == ProgressPreferences.LEVELS_COUNT)
		{
			gameObject.GetComponent<BrameroScale>().Init(false, Sleep);
			Invoke("InvokeToMap", 0.3f);		
		}
		else
		{
			InputButtonMap();
			StaticMethods.AutoOpenlevel = true;
		}
	}
	
	public void InvokeToMap()
	{
		GameObject comicsScene = Instantiate(Resources.Load("lastPict", typeof(GameObject))) as GameObject;
	}
	
	public void InputButtonBuy()
	{
		Sleep();
		StorePopUp.instance.Show(StorePopUp.Purchase.rightKey, comp);
		
	}
	private void comp(bool b,StorePopUp.Purchase? bonus)
	{
		// A declined purchase schedules IvokeClose after 0.3 s; a completed one reopens the
		// WinMenu.
		if(!b)  Invoke("IvokeClose", 0.3f);
		else
		{
			print("Buy Key");
			WinMenu.Instance.SetActiveMenu();
		}
	}
	public void InputButtonReset()
	{
		// Clears the stars, scales out, and after 0.3 s resets the game and restarts the level
		// through GameRules.
		GameRules.STARS = 0;
		NonActiveMenuForReset();
		Invoke("InvokeLetsGo", 0.3f);
	}
	
	public void InputRestartLevel()
	{
		WinMenu.Instance.scrFriendPanel.Init(false, InputButtonReset);
	}
	
	public void InputButtonMap()
	{
		WinMenu.Instance.scrFriendPanel.Init(false, CloseInvoke);
	}
	
	void CloseInvoke()
	{
		Invoke("BrameroScaleOf", 0.3f);
	}
	
	void BrameroScaleOf()
	{
		PressMap();
	}
	
	private void PressMapWhenLose()
	{
		PressMap();
	}
	
	private void PressMap()
	{
		// Stars go back to 1 before leaving. In the game scene the state is reset and the cannon
		// unlocked; on the map the resources are unloaded and the main menu loads.
		GameRules.STARS = 1;
		if(Application.loadedLevelName == "lvl_01_test")
		{
			GameController.ResetAll();
			Cannon.UnLock();
			
		}
		else if(Application.loadedLevelName == "BrameroMap") 
		{
			GameResources.UnloadResources();
			Application.LoadLevel("BrameroMainMenu");
		}
		// For menus other than WinMenu, this scale-out ends in ToMapAndSleep.
		NonActiveMenu();
	}
	
	public void Sleep()
	{
		gameObject.SetActive(false);
	}
	
	public void ToMapAndSleep()
	{
		BrameroBackLoadLevel.myThis.LoadScene("BrameroMap", false);
		Sleep();
	}
}
