/*
 * Shows a numbered character popup. WakeUp marks a menu as open, activates and scales in the
 * window over the shared black backdrop, and picks the sprite and text from the number. Sleep
 * hides it and clears the menu flag, and Awake runs Sleep so it starts hidden.
 */
using UnityEngine;

public class BrameroCharacterWindow : MonoBehaviour
{
	public static BrameroCharacterWindow	myThis			= null;
	public tk2dSprite					sprIcoCharacter	= null;
	public GetText						scrText			= null;
	private BrameroScale					scrScale		= null;

	private void Awake()
	{
		myThis	= this;
		Sleep();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public  BrameroScale ScrScale1
	{
		get
		{
			if(scrScale == null) scrScale = gameObject.AddComponent<BrameroScale>();
			return scrScale;
		}
	}
	
	public  void WakeUp(int _Number)
	{
		StaticMethods.isOpenMenu	= true;
		gameObject.SetActive(true);
		ScrScale1.Init(true, null, 2f, StaticMethods.myThis.tBrameroBlack);
		sprIcoCharacter.SetSprite(_Number.ToString());
		// Text ids are offset by 119, so character 2 reads text 121.
		scrText.SetText(LangXML.GetText(119 + _Number));
	}
	
	void NeedSleep()
	{
		ScrScale1.Init(false, Sleep, 2f, StaticMethods.myThis.tBrameroBlack);
	}
	
	void Sleep()
	{
		StaticMethods.isOpenMenu	= false;
		gameObject.SetActive(false);
	}
}
