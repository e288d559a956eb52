/*
 * Shows a secondary panel with store and social links. Awake registers the instance and hides the
 * panel at once. Init shows it with a scale-in, and Close scales it out before Sleep hides it
 * again.
 */
using UnityEngine;

public class BrameroSecondOptions : MonoBehaviour 
{
	GameObject thisGO;
	public static BrameroSecondOptions myThis;
	BrameroScale scrScale;
	//Properties
	public GameObject ThisGO1 {
		get {
			if(thisGO==null)
			{
				// Caches the component's own object on first read.
				thisGO=gameObject;
			}
			return thisGO;
		}
		set {
			thisGO = value;
		}
	}
	
	/// <summary>
	/// An BrameroScale is added only when it is first needed.
	/// </summary>
	public	BrameroScale scrScale1 {
		get {
			if(scrScale==null)
			{
				scrScale=ThisGO1.AddComponent<BrameroScale>();
			}
			return scrScale;
		}
		set {
			scrScale = value;
		}
	}
	void Awake()
	{
		myThis=this;
		Sleep();
	}
	public void Init()
	{
		ThisGO1.SetActive(true);
		scrScale1.Init(true,null,0.8f,StaticMethods.myThis.tBrameroBlack);
	}
	void PressMore()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
		Debug.Log ("PressTMore + NeedAndroid");
	}
	void PressFb()
	{
		Application.OpenURL("https://www.facebook.com/cyratix");
	}
	void PressTw()
	{
		Application.OpenURL("https://twitter.com/Cyratix");
	}

	void Close()
	{
		// No overlay is passed here, unlike Init, so Sleep moves the shared black overlay back to
		// z -19 itself.
		scrScale1.Init (false, new BrameroScale.CallBack (Sleep), 0, null);
	}
	void Sleep()
	{
		Vector3 v=StaticMethods.myThis.tBrameroBlack.position;
		v.z=-19;
		StaticMethods.myThis.tBrameroBlack.position = v;
		ThisGO1.SetActive(false);
	}
	void Update () {

	}
}
