/*
 * A shop-backed bonus button. Start reads the stock for bonusType, and UpdateCounter shows the
 * count and switches between the active and inactive looks. A click counts only when the press
 * began on the button and is released over its collider. An active button spends one unit through
 * BonusReceiver; an inactive one opens the store offer for that bonus. OnBonusBought reloads the
 * count when the bought item matches this button.
 */
using System;
using UnityEngine;


 public class PurchasedBonusButton : MonoBehaviour {
	
	public tk2dSprite buttonSprite;
	public tk2dTextMesh counterText;
	public tk2dSpriteAnimator animator;
	public BonusType bonusType;
	public string activeSprite;
	public string inactiveSprite;
	
	
    private bool isDown;
	
	/// <summary>
	/// A local copy of the stock, loaded on Start and after purchases and lowered on each use.
	/// </summary>
	public int quentity;
	/// <summary>
	/// True when the stock is at least 1; decides whether a click spends the bonus or opens the
	/// store.
	/// </summary>
	private bool isActivated = true;
	public float scale = 1.1f;
	
	
	// Use this for initialization
	void Start () {
		// The cast maps by numeric value, so BonusType values must line up with
		// BonusDataController.Bonuses.
		quentity = BonusDataController.GetValue((BonusDataController.Bonuses)(bonusType));
		UpdateCounter(quentity);
	}
	
	public void Reset()
	{
		OnButtonDeactivate();
		isDown = false;
	}
	public void UpdateCounter(int count)
	{
		quentity = count;
		counterText.text = count.ToString();
		// A negative count updates the text but switches neither look.
		if(count == 0)
		{
			OnButtonDeactivate();
		}else if(count >=1)
		{
			OnButtonActivate();
		}

		
	}
	public void OnButtonActivate()
	{
		counterText.color = Color.black;
		this.GetComponent<tk2dSprite>().SetSprite("purchase_bonus_active");
		buttonSprite.SetSprite(activeSprite);
		isActivated = true;
	}
	public void OnButtonDeactivate()
	{
		counterText.color = Color.white;
		this.GetComponent<tk2dSprite>().SetSprite("purchase_bonus");
		buttonSprite.SetSprite(inactiveSprite);
		isActivated = false;
	}
	
	public void OnButtonDown()
	{
		gameObject.transform.localScale = new Vector3(scale, scale, 1);
		isDown = true;
	}
	public void OnButtonUp()
	{
		gameObject.transform.localScale = new Vector3(1,1,1);
		
		// Uses the button's own z so the depth of the screen-to-world point does not fail the
		// bounds test.
		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector3 pos1 = new Vector3(pos.x, pos.y, transform.position.z);
		// Releasing outside the collider cancels the press without a click.
		if(!collider.bounds.Contains(pos1))
		{
			isDown = false;
			return;
		}
		
		if (isDown) 
		{
			OnClick();
		}
		
		isDown = false; 
	}
	
	void OnMouseDown()
	{
		OnButtonDown();
	}
	
	void OnMouseUp()
	{
		OnButtonUp();
	}
	
	void OnClick()
	{   
		if (isActivated)
		{
			if(bonusType == BonusType.COLOR)
			{
				// Stock is spent only when SelectBonus accepts the bonus.
				if(!BonusReceiver.instance.SelectBonus(bonusType)) return;
				Training.instance.OnTrainingActionComplete(gameObject);
				quentity--;
				BonusDataController.DecValue(BonusDataController.Bonuses.ColorBonus);
				UpdateCounter(quentity);
			}
			
			// Here SelectBonus's result is not checked: stock is spent and the button is set
			// inactive whatever remains, so 3 becomes 2 yet shows inactive.
			if(bonusType == BonusType.SUPER_CROSSHAIR)
			{
				Training.instance.OnTrainingActionComplete(gameObject);
				BonusReceiver.instance.SelectBonus(bonusType);
				quentity--;
				BonusDataController.DecValue(BonusDataController.Bonuses.SuperCrosshairBonus);
				UpdateCounter(quentity);
				OnButtonDeactivate();
			}
			
			if(bonusType == BonusType.PLUS_TEN)
			{
				if(!BonusReceiver.instance.SelectBonus(bonusType)) return;
				Training.instance.OnTrainingActionComplete(gameObject);
				quentity--;
				BonusDataController.DecValue(BonusDataController.Bonuses.PlusTenBonus);
				UpdateCounter(quentity);
			}
			
			
		}
			else if(!isActivated)
		{
			switch(bonusType)
			{
			case BonusType.PLUS_TEN:
				StorePopUp.instance.Show(StorePopUp.Purchase.moreBurgers, OnBonusBought);
				break;
			case BonusType.SUPER_CROSSHAIR:
				// No store offer opens while the cannon's super crosshair is already on.
				if(!Cannon.instance.crosshair.superCrosshair)
				{
					StorePopUp.instance.Show(StorePopUp.Purchase.electricDischarge, OnBonusBought);
				}
				break;
			case BonusType.COLOR:
				StorePopUp.instance.Show(StorePopUp.Purchase.colorBurger, OnBonusBought);
				break;
			}
		}
	}
	
	
	void OnBonusBought(bool isBuy, StorePopUp.Purchase? BoughtBonus)
	{
		// The count reloads only when the bought item's value equals bonusType; a declined or
		// different purchase leaves it unchanged.
		if(BoughtBonus != null && BoughtBonus == (StorePopUp.Purchase)(bonusType))
		{
			UpdateCounter(BonusDataController.GetValue((BonusDataController.Bonuses)(bonusType)));
			print(BonusDataController.GetValue((BonusDataController.Bonuses)(bonusType)));
		}
	}
	
}
