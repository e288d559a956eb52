/*
 * Handles the pause popup buttons. While Cannon.instance.IsShooting1 is true, Repeat and Map first
 * close the pause and open NoLifeController with the matching text, passing the action on as a
 * callback. Otherwise they close the pause and act directly. Restarting goes from Reset to
 * InvokeLetsGo, which resets the game and restarts the level.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public static PauseMenu instance;

    public Transform tPauseCollider;
    public PauseController controller;
    public GameRules game;

    public void Awake()
    {
        instance = this;
    }
	
	private void InputButtonContinue()
	{
	    controller.NonActiveMenu();
	}
	
	public void InputButtonRepeate()
	{
		if(Cannon.instance.IsShooting1)
		{
			NoLifeController.instance.GetTextForRepeate();
			controller.NonActiveMenu();
			NoLifeController.instance.SetActive(Reset);
		}
		else
		{
			controller.NonActiveMenu();
			// Reset waits another 0.3 s, so the restart runs about 0.6 s after the menu starts
			// closing.
			Invoke("Reset", 0.3f);
		}
    }

	public void Reset()
	{
		Invoke("InvokeLetsGo", 0.3f);
	}
	
	public void InvokeLetsGo()
	{
		GameController.ResetAll();
		game.OnRestart();
	}
	
	public void InputMap()
	{
		if(Cannon.instance.IsShooting1)
		{
			NoLifeController.instance.GetTextForMap();
			controller.NonActiveMenu();
			NoLifeController.instance.SetActive(InputMapMethod);
		}
		else
		{
			controller.NonActiveMenu();
			InputMapMethod();
		}
	}
	
	public void InputMapMethod()
	{
		// Like ParentMenu.PressMap, stars reset to 1, but here the game scene unloads resources
		// and loads the map itself, while the map scene loads the main menu.
		GameRules.STARS = 1;
		if(Application.loadedLevelName == "lvl_01_test")
		{
			GameResources.UnloadResources();
			GameController.ResetAll();
			Cannon.UnLock();
			BrameroBackLoadLevel.myThis.LoadScene("BrameroMap", false);
		}
		else if(Application.loadedLevelName == "BrameroMap")
		{
			Application.LoadLevel("BrameroMainMenu");
		}
	}
	
	public void InputButtonSettings()
	{
		tPauseCollider.gameObject.SetActive(true);
		StaticMethods.myThis.WakeUpOptions();
	}
	
	public void CloseSettings()
	{
		tPauseCollider.gameObject.SetActive(false);
		// Both settings handlers call WakeUpOptions; only the state of the pause collider differs.
		StaticMethods.myThis.WakeUpOptions();
	}
}
