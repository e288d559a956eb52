/*
 * Pressing A collects the scene objects Level001 to Level015 and saves their progress through
 * DataSaver. chooseLevel stores the chosen level number in GamePrefs and loads build index 2.
 */
using UnityEngine;
using System.Collections;

public class LevelController : MonoBehaviour {

	public const int LEVELS_COUNT = 15;
	
	private ArrayList levels = new ArrayList();
	
	public int starsCount { get; set; }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.A)) {
			initAllLevels();
			DataSaver.SaveData(levels);
		}
	}
	
	/// <summary>
	/// Sums starsCount over the list last filled by initAllLevels; an empty list gives 0.
	/// </summary>
	private int getAllStarsCount() {
		int res = 0;
		foreach(BaseLevel level in levels) {
			res += level.starsCount;
		}
		return res;
	}
	
	public static void chooseLevel(int number) {
		GamePrefs.levelNumber = number;
		Application.LoadLevel(2);
	}
	
	private void initAllLevels() {
		levels.Clear();
		// Level numbers run from 1 to 15 inclusive.
		for(int i = 1; i <= LEVELS_COUNT; i++) {
			levels.Add(findLevel(i));
		}
	}
	
	private BaseLevel findLevel(int number) {
		// Pads the number to three digits: 7 gives "Level007", 12 gives "Level012" and 120 gives
		// "Level120".
		GameObject level = GameObject.Find("Level" + (number > 9 ? (number > 99 ? number.ToString() : "0" + number.ToString()) : "00" + number.ToString()));
		return level.GetComponent<BaseLevel>();
	}
}
