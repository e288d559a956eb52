/*
 * One row of the gift popup. Init copies the record's kind, sender and id, writes the sender's
 * name followed by a kind-specific text, and builds the sender's photo sprite. Pressed flips
 * isPresed and the check mark, which BrameroGift reads when it sends.
 */
using UnityEngine;

public class BrameroGiftSlot : MonoBehaviour 
{
	public tk2dTextMesh					tm;
	public tk2dSpriteFromTexture		scrPhoto;
	public GameObject					Check;
	public	Friend						friend;
	
	public string						GiftId;
	public BrameroFacebook.GiftRec.eRecGift	CurRecGift;
	
	internal bool isPresed		= true;
	
	void Start () 
	{
	
	}
	
	void SeeCheck(bool _see)
	{
		if(_see)
		{
			Check.SetActive(true);
		}
		else
		{
			Check.SetActive(false);
		}
	}
	
	void Update () 
	{
	
	}
	
	internal void Init(BrameroFacebook.GiftRec gift)
	{
		CurRecGift	= gift.CurRecGift;
		friend	= gift.Friend;
		if(gift.CurRecGift == BrameroFacebook.GiftRec.eRecGift.Gift)
		{
			tm.text = gift.Friend.name + LangXML.GetText(142);
		}
		else
		{
			tm.text = gift.Friend.name + LangXML.GetText(144);
		}
		
		GiftId		= gift.GiftRecId;
		scrPhoto.Create(tk2dSpriteCollectionSize.ForTk2dCamera(Camera.main.GetComponent<tk2dCamera>()), friend.texture, tk2dBaseSprite.Anchor.MiddleCenter);
		scrPhoto.transform.localScale = new Vector3(1.25f, 1.25f, 0.1f);
	}
	
	/// <summary>
	/// isPresed starts true, so each slot counts as selected until it is pressed once; Init never
	/// sets the check mark.
	/// </summary>
	internal void Pressed()
	{
		if(isPresed)
		{
			isPresed = false;
			SeeCheck(false);
		}
		else
		{
			isPresed = true;
			SeeCheck(true);
		}
	}
}
