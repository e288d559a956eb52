/*
 * Level start popup on the map. Init fills in the stars, level title and bonus counts, and may
 * point a help arrow at one bonus button; Play starts the level and closes. Each level grants one
 * free bonus from the three bonus buttons, and later presses open the store instead. Close scales
 * out through the attached BrameroScale, and Sleep hides the window and clears the menu flag.
 * PressClose lets the friend panel close first and then closes after a short delay.
 */
using UnityEngine;

public class BrameroPlayWindow : MonoBehaviour 
{
	public int					CurLevel;
	public int					CountStars;
	public tk2dSprite[]			arStarsSprites = new tk2dSprite[3];
	public tk2dTextMesh			tmLevel;
	public Transform			t;
	public static BrameroPlayWindow	myThis;
	public tk2dTextMesh[]		arTextMesh = new tk2dTextMesh[3];
	public tk2dButton[]		arMyButtons;
	public GameObject		goFaceBook;
	public GameObject		HelpArrow;
	public Vector3			StBackPos;
	public Vector3			UpBackPos;
	public bool				NeedChangePosBlack;
	
	public BrameroFriendPanel scrFriendPanel;

	// Use this for initialization
	void Awake () 
	{
		myThis		= this;
		t			= base.transform;
		// Derived from the inspector value, e.g. StBackPos y 2 gives UpBackPos y 3.1.
		UpBackPos	= StBackPos;
		UpBackPos.y	+= 1.1f;
	}
	
	
	void Start()
	{
		// Hidden at start; Init does not activate the object itself.
		Sleep();
	}
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void Play()
	{
		StaticMethods.PlayLevel(CurLevel);
		Close();
	}

	void CloseInvoke()
	{
		// Close runs 0.1 s later through Unity's name-based Invoke, so renaming Close breaks this
		// call.
		Invoke("Close", 0.1f);
	}
	
	void Close()
	{
		// Needs a BrameroScale already on this object, because here it is fetched rather than
		// added on demand.
		base.gameObject.GetComponent<BrameroScale>().Init(false, Sleep, 0f, StaticMethods.myThis.tBrameroBlack);
	}
	
	void Sleep()
	{
		StaticMethods.isOpenMenu	= false;
		base.gameObject.SetActive(false);
	}
	
	private void PressNishtiak1()	{ PressNishtiak(1);}
	
	private void	PressNishtiak2()	{ PressNishtiak(2);}

	private void	PressNishtiak3()	{ PressNishtiak(3);}

	private void PressNishtiak(int _NumNishtiak)
	{
		// The check and the save both take only the level, so a single free grant per level is
		// shared by all three buttons; after it is spent, each button opens the store for its own
		// bonus.
		if (BrameroSaveLoad.isUseFreeBonus(CurLevel))
		{
			switch (_NumNishtiak)
			{
			case 1:StaticMethods.myThis.scrBuy.Show(StorePopUp.Purchase.colorBurger, BuyResult);    break;
			case 2:StaticMethods.myThis.scrBuy.Show(StorePopUp.Purchase.electricDischarge, BuyResult); 	break;
			case 3:StaticMethods.myThis.scrBuy.Show(StorePopUp.Purchase.moreBurgers, BuyResult);    	break;
			}
			return;
		}
		else
		{
			Vector3 locPos;
			switch (_NumNishtiak)
			{
			// The free grant is 3 color bonuses, 3 crosshair bonuses or 1 plus-ten, and buttons 1
			// to 3 map to arMyButtons indices 3 to 5, which move back to z -0.1 from the -2 that
			// HelpArrowControler sets.
			case 1:
				BonusDataController.IncValue(BonusDataController.Bonuses.ColorBonus, 3);
				locPos = arMyButtons[3].transform.localPosition;
				locPos.z = -0.1f;
				arMyButtons[3].transform.localPosition = locPos;
				BrameroSaveLoad.SaveFreeBonus(CurLevel);
				break;
				
			case 2:
				BonusDataController.IncValue(BonusDataController.Bonuses.SuperCrosshairBonus, 3);
				locPos = arMyButtons[4].transform.localPosition;
				locPos.z = -0.1f;
				arMyButtons[4].transform.localPosition = locPos;
				BrameroSaveLoad.SaveFreeBonus(CurLevel);
				break;
				
			case 3:
				BonusDataController.IncValue(BonusDataController.Bonuses.PlusTenBonus, 1);
				locPos = arMyButtons[5].transform.localPosition;
				locPos.z = -0.1f;
				arMyButtons[5].transform.localPosition = locPos;
				BrameroSaveLoad.SaveFreeBonus(CurLevel);
				break;
			}
			
			// Places the black backdrop 2 units further along z than the window.
			Vector3 temp = t.position;
			temp.z += 2f;
			StaticMethods.myThis.tBrameroBlack.position = temp;
			
			myThis.HelpArrow.SetActive(false);
			RefreshCountNishtiacs();
		}
	}

	/// <summary>
	/// Counts are redrawn only when the purchase succeeded.
	/// </summary>
	void BuyResult(bool _isBuy, StorePopUp.Purchase? _CurPurchase)
	{
		if(_isBuy) 
		{
			RefreshCountNishtiacs();
		}
	}
	
	internal void	Init(int _NumLevel, int _CountStars)
	{
		HelpArrowControler(_NumLevel);
		
		CurLevel	= _NumLevel;
		CountStars	= _CountStars;
		
		
		// E.g. 2 stars light the left small star and the centre big star and leave the right one
		// passive; 3 or more light all of them, and 0 or fewer light none.
		if(CountStars > 2)
		{
			arStarsSprites[0].SetSprite("star_activ_small");
			arStarsSprites[1].SetSprite("star_activ_big");
			arStarsSprites[2].SetSprite("star_activ_small");
		}
		else
		if(CountStars > 1)
		{
			arStarsSprites[0].SetSprite("star_activ_small");
			arStarsSprites[1].SetSprite("star_activ_big");
			arStarsSprites[2].SetSprite("star_passtiv_small");
		}
		else
		if(CountStars > 0)
		{
			arStarsSprites[0].SetSprite("star_activ_small");
			arStarsSprites[1].SetSprite("star_passiv_big");
			arStarsSprites[2].SetSprite("star_passtiv_small");
		}
		else
		{
			arStarsSprites[0].SetSprite("star_passtiv_small");
			arStarsSprites[1].SetSprite("star_passiv_big");
			arStarsSprites[2].SetSprite("star_passtiv_small");
		}
		
		// The title is localized text 108, a space and the level number.
		tmLevel.text = LangXML.GetText(108) +" "+ CurLevel;
		
		RefreshCountNishtiacs();
		
		SetCameraToButtons();

	}
	
	private void	HelpArrowControler(int _NumLevel)
	{
		if (HelpArrow.activeSelf)
		{
			HelpArrow.SetActive(false);
		}
		
		// Only levels 5, 6 and 13 show the arrow, each on a different bonus button, and only while
		// that level's free bonus is unused; the button is set to z -2.
		switch(_NumLevel)
		{
		case 5:
			if (BrameroSaveLoad.isUseFreeBonus(_NumLevel) == false)
			{
				HelpArrow.SetActive(true);
				
				Vector3 locPos = arMyButtons[5].transform.localPosition;
				locPos.z = -2f;
				
				arMyButtons[5].transform.localPosition = locPos;
				SetPosArrow(arMyButtons[5]);
			}
			break;

		case 6:
			if (BrameroSaveLoad.isUseFreeBonus(_NumLevel) == false)
			{
				HelpArrow.SetActive(true);
				
				Vector3 locPos = arMyButtons[3].transform.localPosition;
				locPos.z = -2f;
				
				arMyButtons[3].transform.localPosition = locPos;
				SetPosArrow(arMyButtons[3]);
			}
			break;
			
		case 13:
			if (BrameroSaveLoad.isUseFreeBonus(_NumLevel) == false)
			{
				HelpArrow.SetActive(true);
				
				Vector3 locPos = arMyButtons[4].transform.localPosition;
				locPos.z = -2f;
				
				arMyButtons[4].transform.localPosition = locPos;
				SetPosArrow(arMyButtons[4]);
			}
			break;
		}
		
	}

	void SetPosArrow(tk2dButton tk2dButton)
	{
		// Re-parents the arrow to the button so it follows it, at local position (-0.1, 1, 0).
		HelpArrow.transform.parent = tk2dButton.transform;
		HelpArrow.transform.localPosition = new Vector3(-0.1f,1f,0);

		NeedChangePosBlack = true;
	}

	void SetPosArrow()
	{
		

	}
	
	public void		RefreshCountNishtiacs()
	{
		arTextMesh[0].text = BonusDataController.GetValue(BonusDataController.Bonuses.ColorBonus).ToString();
		arTextMesh[1].text = BonusDataController.GetValue(BonusDataController.Bonuses.SuperCrosshairBonus).ToString();
		arTextMesh[2].text = BonusDataController.GetValue(BonusDataController.Bonuses.PlusTenBonus).ToString();

	}
	
	private void		SetCameraToButtons()
	{
		// On each Init, every button is given StaticMethods' SecondCamera as its view camera.
		for (int i = 0; i < arMyButtons.Length; i++) 
		{
			arMyButtons[i].viewCamera = StaticMethods.myThis.SecondCamera;
		}
	}

	internal void StartRun()
	{
		scrFriendPanel.StartRun(15f, 2.05f);
	}

	void OnEnable()
	{
		facebookButton();
	}

	void	PressFacebookConnect()
	{
		BrameroFacebook.myThis.FBConnect();
	}

	public void facebookButton()
	{
		// The connect button is hidden only when the user is logged in and loading succeeded;
		// otherwise it shows.
		if (FB.IsLoggedIn && StaticMethods.isGoodLoading)
		{
			goFaceBook.SetActive(false);
		}
		else
		{
			goFaceBook.SetActive(true);
		}
	}

	void PressClose()
	{
		// CloseInvoke is handed to the friend panel as its callback, so the window closes through
		// that panel's Init.
		scrFriendPanel.Init(false, CloseInvoke);
	}
}
