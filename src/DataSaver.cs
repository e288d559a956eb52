/*
 * Stores each level's star count, cleared flag and opened flag in PlayerPrefs under keys built
 * from the level number; level 3, for example, uses "Level3StarsCount", "Level3Cleared" and
 * "Level3Opened". The booleans are stored as 1 or 0. Loading reads the same keys back into the
 * level objects, so a key that was never saved gives 0 and false.
 */
using UnityEngine;
using System.Collections;

public class DataSaver : MonoBehaviour {

	public static void SaveData(ArrayList levels) {
		foreach(BaseLevel level in levels) {
			SaveData(level);
		}
	}

	public static void SaveData(BaseLevel level) {
		PlayerPrefs.SetInt("Level" + level.number + "StarsCount", level.starsCount);
		PlayerPrefs.SetInt("Level" + level.number + "Cleared", level.cleared ? 1 : 0);
		PlayerPrefs.SetInt("Level" + level.number + "Opened", level.opened ? 1 : 0);
	}

	public static void LoadData(ArrayList levels) {
		foreach(BaseLevel level in levels) {
			level.starsCount = PlayerPrefs.GetInt("Level" + level.number + "StarsCount");
			level.cleared = PlayerPrefs.GetInt("Level" + level.number + "Cleared") == 1 ? true : false;
			level.opened = PlayerPrefs.GetInt("Level" + level.number + "Opened") == 1 ? true : false;
		}
	}
	
	/// <summary>
	/// Does the same reads as LoadData for one level and returns the same object after changing it
	/// in place.
	/// </summary>
	public static BaseLevel LoadLevelData(BaseLevel level) {
		level.starsCount = PlayerPrefs.GetInt("Level" + level.number + "StarsCount");
		level.cleared = PlayerPrefs.GetInt("Level" + level.number + "Cleared") == 1 ? true : false;
		level.opened = PlayerPrefs.GetInt("Level" + level.number + "Opened") == 1 ? true : false;
		return level;
	}

}
