/*
 * Shows and hides the pause popup. Showing it activates pauseMenu, blocks scene touches, shows the
 * plane and scales the popup in. Hiding it reverses these steps and deactivates pauseMenu only
 * after the scale-out. DisableButton and EnableButton toggle this object's own collider.
 */
using UnityEngine;

public class PauseController : MonoBehaviour {

	public static PauseController Instance;
	public Transform pauseMenu;
	public PlaneController plane;
	
	void Awake()
	{
		Instance = this;
		
		pauseMenu.gameObject.SetActive(false);
	}
	
	public void InputButtonPause()
	{
		SetActiveMenu();
	}
	
	public void SetActiveMenu()
	{
		pauseMenu.gameObject.SetActive(true);
		GameController.instance.sceneTouchCollider.enabled = false;
		plane.SetActivePlane();
		pauseMenu.gameObject.GetComponent<BrameroScale>().Init(true);
		
	}
	
	public void NonActiveMenu()
	{
		// pauseMenu stays active until the scale-out finishes and Back runs.
		pauseMenu.gameObject.GetComponent<BrameroScale>().Init(false, Back);
		plane.NonActivePlane();
		GameController.instance.sceneTouchCollider.enabled = true;
	}
	
	private void Back()
	{
		pauseMenu.gameObject.SetActive(false);
	}
	
	public void DisableButton()
	{
		collider.enabled = false;
	}
	
	public void EnableButton()
	{
		collider.enabled = true;
	}
}
