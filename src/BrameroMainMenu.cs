/*
 * Handles the main menu buttons for links, options and Play, keeping the Facebook button shown
 * unless the player is logged in and loading succeeded.
 */
using UnityEngine;

public class BrameroMainMenu : MonoBehaviour {

	public GameObject BlackCollider;
	public static BrameroMainMenu myThis;
	public GameObject goFaceBook;


	void Awake () {
		myThis = this;
	}

	void OnEnable () {
		faceBookButton ();
	}


	
	void PressFbDown () {
		ShowUrl("fb://profile/000000000000000", "https://www.facebook.com/cyratix");
	}

	private void ShowUrl(string facebookAppUrl, string normalUrl)
	{
		float timeBeforeOpen = Time.timeSinceLevelLoad;
		Application.OpenURL (facebookAppUrl);
		// The web address is opened as well when level time advanced by at most one second across
		// the app-link call.
		if ((Time.timeSinceLevelLoad - timeBeforeOpen) <= 1f) {
			Application.OpenURL (normalUrl);
		}
	}
	
	void PressTW () {
		Application.OpenURL ("https://twitter.com/Cyratix");
	}
	
	void PressMore () {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Cyratix");
	}

	public void faceBookButton () {
		if (FB.IsLoggedIn) {
			if (StaticMethods.isGoodLoading) {
				goFaceBook.SetActive(false);
			} else {
				goFaceBook.SetActive(true);
			}
		} else {
			goFaceBook.SetActive(true);
		}
	}

	void Play () {
		if (!StaticMethods.isOpenMenu) {
			if (!StaticMethods.LoadDataFromFacebook) {
				if (!StaticMethods.FailConnectOn) {
					// On the first Play the narrative object is shown once, its flag saved and the
					// menu marked open so the next press is ignored; later presses destroy it and
					// load the map.
					if (BrameroSaveLoad.GetComics1() == 0) {
						if (StaticMethods.myThis.goNarrativePref != null) {
							BrameroSaveLoad.SetComics1 ();
							StaticMethods.myThis.goNarrativePref.SetActive (true);
							StaticMethods.isOpenMenu = true;
							return;
						}
					}
					if (StaticMethods.myThis.goNarrativePref != null) {
						Destroy (StaticMethods.myThis.goNarrativePref);
						StaticMethods.myThis.goNarrativePref = null;
					}
					BrameroBackLoadLevel.myThis.LoadScene("BrameroMap", true);
				}
			}
		}
	}

	void PressOptions () {
		BlackCollider.SetActive(true);
		StaticMethods.myThis.WakeUpOptions ();
	}



}
