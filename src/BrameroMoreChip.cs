/*
 * Purchase popup for lives. Start stores the singleton and hides the popup, and Init shows it
 * through the second camera and scales it in. The three buy handlers start a store purchase of 1,
 * 3 or 5 and close at once. OnComplete adds the stored count to the life counter only on success.
 */
using UnityEngine;

public class BrameroMoreChip : MonoBehaviour 
{
	public static BrameroMoreChip	myThis			= null;
	private GameObject			thisGo			= null;
	public tk2dButton[]			arMyButtons;
	private BrameroScale			ScrScale		= null;
	private int					CountChipBuy	= 0;
	
	private void		Start()
	{
		Debug.LogWarning("Start ");
		myThis			= this;
		thisGo			= gameObject;
		Sleep();
	}
	
	public  BrameroScale ScrScale1
	{
		get
		{
			// Reads thisGo, which Start sets, so this property needs Start to have run first.
			if(ScrScale == null) ScrScale = thisGo.AddComponent<BrameroScale>();
			return ScrScale;
		}
	}
	
	public void	Init()
	{
		SetCameraToButtons();
		
		StaticMethods.isOpenMenu	= true;
		gameObject.SetActive(true);
		ScrScale1.Init(true, null, 0.2f, StaticMethods.myThis.tBrameroBlack);
	}
	
	private void	SetCameraToButtons()
	{
		for (int i = 0; i < arMyButtons.Length; i++) 
		{
			arMyButtons[i].viewCamera = StaticMethods.myThis.SecondCamera;
		}
	}
	
	private void Buy1Chip()	{	BuyChip(1);	}
	
	private void Buy3Chip()	{	BuyChip(3);	}
	
	private void Buy5Chip()	{	BuyChip(5);	}
	
	private void BuyChip(int _CountChips)
	{
		// OnComplete reads this field instead of receiving the count, so it credits the count
		// chosen most recently.
		CountChipBuy	= _CountChips;
		Debug.Log ("BuyChip " + _CountChips);
		IOSPurchase.Instance.BuyChip(_CountChips, OnComplete);
		Close();
	}

	private void OnComplete(bool _result)
	{
		if(_result) BrameroLifeController.CurCountLife1 += CountChipBuy;
	}
	
	private void OnDestroy()
	{
		Debug.LogWarning("Destroyed");
	}
	
	private void Close()
	{
		// Sets the shared black backdrop to z -16 before the scale-out, and the scale-out itself
		// is given no backdrop.
		Vector3 tBrameroBlackPos	= StaticMethods.myThis.tBrameroBlack.position;
		tBrameroBlackPos.z	= -16f;
		StaticMethods.myThis.tBrameroBlack.position = tBrameroBlackPos;
		ScrScale1.Init(false, Sleep, 0f, null);		
	}
	
	private void Sleep()
	{
		if(Application.loadedLevelName == "lvl_01_test") Debug.LogError("Макс сюды");
		thisGo.SetActive(false);
	}
	
	void Update ()
	{
		
	}
}
