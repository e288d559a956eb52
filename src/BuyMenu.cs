/*
 * Sets the static Instance on Awake and calls SoundManager.SetSound(31) before opening the menu.
 */
using UnityEngine;

public class BuyMenu : ParentMenu
{
	public static BuyMenu Instance;
	public void SetActiveMenu()
	{
		SoundManager.SetSound(31);
		base.SetActiveMenu();
	}
	
	new void Awake()
	{
		Instance = this;
		base.Awake();
	}
}
