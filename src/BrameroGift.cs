/*
 * Gift inbox popup. The static Init spawns the gift prefab when no menu is open, scales it in and
 * fills one slot per gift record, hiding the rest. Slots start selected, and the Press01 to
 * Press04 handlers toggle them. PressGiftButton takes each selected, visible slot, finds the
 * matching platform gift or request by sender and id, drops the local record from the shared list,
 * and either consumes the gift or sends one back, then closes. Sleep clears the menu flag,
 * refreshes the main screen and destroys the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrameroGift : MonoBehaviour 
{
	private static BrameroGift	myThis		= null;
	public BrameroGiftSlot[]	arScrSlots	= null;
	private BrameroScale ScrScale  		= null;
	
	void Awake() 
	{
		myThis = this;
	}
	
	public  BrameroScale ScrScale1
	{
		get
		{
			if(ScrScale == null) ScrScale = gameObject.AddComponent<BrameroScale>();
			return ScrScale;
		}
	}
	
	public static  void Init(BrameroFacebook.GiftRec[] _GiftRec) 
	{
		if(!StaticMethods.isOpenMenu)
		{
			Instantiate(StaticMethods.myThis.goGift);
			// Works through the static myThis, which each instance's Awake sets, so this scales
			// the instance the popup relies on.
			myThis.ScrScale1.Init(true, null, 2f, StaticMethods.myThis.tBrameroBlack);
			StaticMethods.isOpenMenu	= true;
		}
		// If a menu was already open, nothing is spawned here; an existing popup's slots are
		// refilled, or the method returns if there is none.
		if(myThis == null) return;
		
		// Only slots below _GiftRec.Length that hold a record are shown.
		for (int i = 0; i < myThis.arScrSlots.Length; i++) 
		{
			// E.g. four slots with records [a, null, b]: slots 0 and 2 show and are filled, while
			// slots 1 and 3 are hidden.
			if(i < _GiftRec.Length && _GiftRec[i] != null)
			{
				
				if(_GiftRec[i] != null)
				{
					myThis.arScrSlots[i].gameObject.SetActive(true);
					myThis.arScrSlots[i].Init(_GiftRec[i]);
				}
			}
			else
			{
				myThis.arScrSlots[i].gameObject.SetActive(false);
			}
		}
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	/// <summary>
	/// Only slots that are both selected and active act, and each is matched against the platform
	/// list for its own kind, stopping at the first match.
	/// </summary>
	private void PressGiftButton()
	{
		for (int i = 0; i < arScrSlots.Length; i++) 
		{
			if(arScrSlots[i].isPresed)
			{
				if(arScrSlots[i].gameObject.activeSelf)
				{
					

					// If user came from request gifts
					if (arScrSlots[i].CurRecGift == BrameroFacebook.GiftRec.eRecGift.Gift)
					{
						for (int j = 0; j < FacebookManager.Instance.RequestsManager.Gifts.Count; j++)
						{
							if (arScrSlots[i].friend.UserId == FacebookManager.Instance.RequestsManager.Gifts[j].SenderId &&		// gift with corresct sender
							    arScrSlots[i].GiftId == FacebookManager.Instance.RequestsManager.Gifts[j].Id)						// gift with correct gift id
							{

								// Remove gift from local list
								for (int k = 0; k < BrameroFacebook.GiftRec.lstGiftRecs.Count; k++) 
								{
									if(BrameroFacebook.GiftRec.lstGiftRecs[k].GiftRecId == arScrSlots[i].GiftId)
									{
										// Removes only the first local record with this id; the
										// break stops the loop before it indexes the shortened
										// list.
										BrameroFacebook.GiftRec.lstGiftRecs.Remove(BrameroFacebook.GiftRec.lstGiftRecs[k]);
										break;
									}
								}

								// Consuming the gift is reported back through BrameroFacebook's
								// GiftConsumed callback.
								FacebookManager.Instance.RequestsManager.Gifts[j].ConsumeGift(BrameroFacebook.myThis.GiftConsumed);
								break;
							}
						}
					}
					else if (arScrSlots[i].CurRecGift == BrameroFacebook.GiftRec.eRecGift.Request)
					{
						for (int j = 0; j < FacebookManager.Instance.RequestsManager.Requests.Count; j++)
						{
							if (arScrSlots[i].friend.UserId == FacebookManager.Instance.RequestsManager.Requests[j].SenderId &&		// gift with corresct sender
							    arScrSlots[i].GiftId == FacebookManager.Instance.RequestsManager.Requests[j].Id)						// gift with correct gift id
							{
								// Remove gift from local list
								for (int k = 0; k < BrameroFacebook.GiftRec.lstGiftRecs.Count; k++) 
								{
									if(BrameroFacebook.GiftRec.lstGiftRecs[k].GiftRecId == arScrSlots[i].GiftId)
									{
										BrameroFacebook.GiftRec.lstGiftRecs.Remove(BrameroFacebook.GiftRec.lstGiftRecs[k]);
										break;
									}
								}

								// A request is answered by sending a gift to its sender instead of
								// being consumed.
								FacebookManager.Instance.RequestsManager.Requests[j].SendGiftForThisRequest("Here's an extra life!", "Gift");

								break;
							}
						}
					}
				}
			}
		}
		// Closes even when no slot was selected or matched.
		Close();
	}
	
	private void Press01()
	{
		Press(1);
	}
	
	
	private void Press02()
	{
		Press(2);
	}
	
	
	private void Press03()
	{
		Press(3);
	}
	
	
	private void Press04()
	{
		Press(4);
	}
	
	private void Press(int _numSlot)
	{
		// Handlers number slots from 1, so Press(1) toggles arScrSlots[0].
		arScrSlots[_numSlot - 1].Pressed();
	}
	
	
	private void Close()
	{
		ScrScale1.Init(false, Sleep, 0f, StaticMethods.myThis.tBrameroBlack);		
	}
	
	private void Sleep()
	{
		StaticMethods.isOpenMenu	= false;
		StaticMethods.myThis.RefreshConvert(false);
		// The popup is destroyed rather than hidden, so the next Init has to instantiate it again.
		Destroy(this.gameObject);
	}
}
