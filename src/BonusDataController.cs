/*
 * Keeps a count per bonus in PlayerPrefs under each enum member's name, so renaming a member loses
 * its saved count; StorePopUp raises these counts after purchases.
 */
using UnityEngine;

public static class BonusDataController {
	
	public enum Bonuses
	{
		PlusTenBonus = 7,
		SuperCrosshairBonus = 6,
		ColorBonus = 5,
		ketchup = 3,
		hotBurger = 2,
		flyPizza = 1,
		sprite = 4,
		rightKey = 10,
	}
	
	public static int GetValue(Bonuses Bonus)
	{
		// A key that was never written reads as 0.
		return PlayerPrefs.GetInt(Bonus.ToString(), 0);
	}
	
	public static void SetValue(Bonuses Bonus, int value)
	{
		PlayerPrefs.SetInt(Bonus.ToString(), value);
	}
	
	public static void IncValue(Bonuses Bonus, int _count)
	{
		PlayerPrefs.SetInt(Bonus.ToString(), GetValue(Bonus)+_count);
	}
	
	public static void DecValue(Bonuses Bonus)
	{
		PlayerPrefs.SetInt(Bonus.ToString(), GetValue(Bonus)-1);
	}
}
