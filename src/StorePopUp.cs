/*
 * Purchase popup for one bonus, held in a static instance. Show stores the result callback, scales
 * in with the black overlay and sets the picture and text for the chosen bonus, showing StorePlane
 * on the test level. Buy passes the choice to IOSPurchase; on success itemBought grants the item,
 * invokes the callback with true and the bonus, then hides. Close invokes the callback with false.
 * Back, run when the scale-out ends, deactivates the popup.
 */
using UnityEngine;

public class StorePopUp : MonoBehaviour {
	public static StorePopUp instance;
	public Transform pict;
	public Transform tText;
	
	/// <summary>
	/// Static, so the choice made by the last Show is what Buy, Close and itemBought act on.
	/// </summary>
	public static Purchase bonusesWeAreChoise;
	/// <summary>
	/// rightKey is 8 here but 10 in BonusDataController.Bonuses, so the two enums cannot be cast
	/// into each other; itemBought maps each case explicitly.
	/// </summary>
	public enum Purchase
	{
		ketchup = 3,
		hotBurger = 2,
		flyPizza = 1,
		colorBurger = 5,
		sprite = 4,
		moreBurgers = 7,
		electricDischarge = 6,
		rightKey = 8,
	}
	public delegate void callBack( bool isCompleated,Purchase? boughtBonus);
		
	private callBack _callBack;
	public BrameroScale scr;
	
	void Awake ()
	{
		instance = this;
		scr.MinScale = new Vector3 (0.001f, 0.001f, 0.001f);
		gameObject.SetActive(false);
	}
	
	public void Show (Purchase bonus, callBack OnCompleate)
	{
		_callBack = OnCompleate;
		gameObject.SetActive(true);
		if (Application.loadedLevelName == "lvl_01_test")
		{
			StorePlane.instance.Active();
		}
		scr.Init(true, null, 0, StaticMethods.myThis.tBrameroBlack);
		bonusesWeAreChoise = bonus;
		switch (bonus)
		{
		case Purchase.ketchup:
			pict.GetComponent<tk2dSprite>().SetSprite("cetchup");	
			tText.GetComponent<GetText>().SetText(32);			
			break;
		case Purchase.colorBurger:
			pict.GetComponent<tk2dSprite>().SetSprite("color_burger");	
			tText.GetComponent<GetText>().SetText(33);
			break;
		case Purchase.moreBurgers:
			pict.GetComponent<tk2dSprite>().SetSprite("dop_burger");	
			tText.GetComponent<GetText>().SetText(34);
			break;
		case Purchase.hotBurger:
			pict.GetComponent<tk2dSprite>().SetSprite("hot_burger");	
			tText.GetComponent<GetText>().SetText(35);
			break;
		case Purchase.flyPizza:
			pict.GetComponent<tk2dSprite>().SetSprite("pica");	
			tText.GetComponent<GetText>().SetText(36);
			break;
		case Purchase.electricDischarge:
			pict.GetComponent<tk2dSprite>().SetSprite("zaryad");	
			tText.GetComponent<GetText>().SetText(37);
			break;
		case Purchase.sprite:
			pict.GetComponent<tk2dSprite>().SetSprite("sprite");	
			tText.GetComponent<GetText>().SetText(38);
			break;
		case Purchase.rightKey:
			pict.GetComponent<tk2dSprite>().SetSprite("kluch");	
			tText.GetComponent<GetText>().SetText(39);
			break;
		}
		
	}
	
	public void Hide()
	{
		// On the map scene, the black overlay is not passed to the scale-out. It is moved to the
		// play window instead, 2 units behind it.
		if (Application.loadedLevelName == "BrameroMap")
		{
			scr.Init(false, Back, 0);
			StaticMethods.myThis.tBrameroBlack.position = BrameroPlayWindow.myThis.t.position;
			StaticMethods.myThis.tBrameroBlack.Translate(0, 0, 2);
		}else
		{
			scr.Init(false, Back, 0, StaticMethods.myThis.tBrameroBlack);
		}
	}
	
	public void InputButtonClose ()
	{
		// Both branches hide and report false; only the rightKey branch also reopens the buy menu.
		if(bonusesWeAreChoise!=StorePopUp.Purchase.rightKey)
		{
			Hide();
			_callBack.Invoke(false, null);
		}else
		{
			Hide();
			_callBack.Invoke(false, null);
			
			BuyMenu.Instance.SetActiveMenu();
			
		}
	}
	
	/**
	 * Нажали кнопку купить
	 * делаем покупку
	 * возвращаем колбек
	 */
	public void InputButtonBuy (){
		print("BUUUUUUY");
		if(bonusesWeAreChoise!=StorePopUp.Purchase.rightKey)
		{
			IOSPurchase.Instance.Buy(bonusesWeAreChoise, 
				delegate(bool IsCompleate) {
					if(IsCompleate)
					{
						itemBought();
					}
				});
		}else
		{
			IOSPurchase.Instance.Buy(bonusesWeAreChoise, 
				delegate(bool IsCompleate) {
					if(IsCompleate)
					{
						BrameroLifeController.CurCountLife1++;
						itemBought();
					}
				});
		}
	}
	
	private void itemBought (){
	
		
		// Only three purchases raise stored counts here: colorBurger and electricDischarge add 3
		// and moreBurgers adds 1, while ketchup, hotBurger, flyPizza and sprite change nothing in
		// this method.
		switch (bonusesWeAreChoise)
		{
		case Purchase.colorBurger:			
			BonusDataController.IncValue(BonusDataController.Bonuses.ColorBonus,3);
			break;
		case Purchase.electricDischarge:		
			BonusDataController.IncValue(BonusDataController.Bonuses.SuperCrosshairBonus,3);
			break;		
		case Purchase.moreBurgers:		
			BonusDataController.IncValue(BonusDataController.Bonuses.PlusTenBonus,1);
			break;
		case Purchase.rightKey:	
		// The key unlocks the next level if it is locked and saves progress; on level 100 it
		// completes the game instead. Example: on level 42, level 43 is unlocked.
		if(GameRules.level.number<100)
			{
				if(ProgressPreferences.instance.GetLevel(GameRules.level.number+1).locked)
				{
					print("lev");
					var model = ProgressPreferences.instance.GetLevel(GameRules.level.number+1);
	                model.locked = false;
					GameRules.OnLevelUnlock(GameRules.level.number+1);
	                ProgressPreferences.instance.UpdateProgress(model);
	                ProgressPreferences.instance.UpdatePreferences();
				}
			}
			
			if(GameRules.level.number==100)
			{
				print("else lev");
				GameRules.OnFullGameComplete();
			}
			break;
		default:
			break;
		}
		
		// The callback is invoked before Hide starts the scale-out.
		_callBack.Invoke(true,bonusesWeAreChoise);
		
		Hide();
	}
	
	void Back()
	{
		// Mirrors Show: StorePlane is turned off only on the scene where Show turned it on.
		if (Application.loadedLevelName == "lvl_01_test")
		{
			StorePlane.instance.Deactive();
		}
		gameObject.SetActive(false);
	}
}
