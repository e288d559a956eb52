using UnityEngine;

/// <summary>
/// Bramero sleep buttons.
/// </summary>
public class BrameroSleepButtons : MonoBehaviour {

	/// <summary>
	/// Both methods are empty; SetSleep only hides the object.
	/// </summary>
	void OnLevelWasLoaded(int _Level) {
	}

	void SetSleep () {
		gameObject.SetActive (false);
	}
	
	void Update () {	
	}
}
