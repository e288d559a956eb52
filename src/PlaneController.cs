/*
 * Shows and hides the tPlane object, which starts hidden; the menus turn it on while open.
 */
using UnityEngine;

public class PlaneController : MonoBehaviour {

	public Transform tPlane;
	
	
	void Awake()
	{
		tPlane.gameObject.SetActive(false);
	}
	
	public void SetActivePlane()
	{
		tPlane.gameObject.SetActive(true);
	}
	
	public void NonActivePlane()
	{
		tPlane.gameObject.SetActive(false);
	}
}
