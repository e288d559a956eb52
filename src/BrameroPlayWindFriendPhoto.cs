using UnityEngine;

public class BrameroPlayWindFriendPhoto : MonoBehaviour 
{
	public tk2dTextMesh tmScore;
	public tk2dSpriteFromTexture scr;
	private FacebookUser thisUser;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	
	/// <summary>
	/// A score of -1 means the friend never played this level. The main user is always shown.
	/// </summary>
	public void Init(FacebookUser _thisUser)
	{
		thisUser	= _thisUser;

		// Get friend's result
		int curScore = thisUser.CustomProperties.GetData(BrameroCamAdmin.PressLevel).Score;

		// If this is me, or if this is friends and they played this level --- SHOW STATS
		if (thisUser.IsMainUser || (!thisUser.IsMainUser && curScore != -1))
		{

			// A score of 0 or -1 hides the score text.
			if(curScore != -1 && curScore != 0)
			{
				if(!tmScore.gameObject.activeSelf) tmScore.gameObject.SetActive(true);
				tmScore.text	= curScore.ToString();	// Score
			}
			else
			{
				tmScore.gameObject.SetActive(false);
			}
			
			// disable help button, if u already sent a life to friend today
			if (thisUser.IsMainUser || BrameroSaveLoad.FriendGetGiftToday(thisUser.Id))
			{
				transform.FindChild("Btn").gameObject.SetActive(false);
			}
			scr.Create(tk2dSpriteCollectionSize.ForTk2dCamera(Camera.main.GetComponent<tk2dCamera>()), thisUser.Picture, tk2dBaseSprite.Anchor.MiddleCenter);	// Photo from fk
		}
	}



	/// <summary>
	/// Used when offline, with a local score only. There is no user, so the button is always hidden
	/// and no picture is given.
	/// </summary>
	public void Init(int _Score)
	{
		if(_Score != -1 && _Score != 0)
			{
				if(!tmScore.gameObject.activeSelf) tmScore.gameObject.SetActive(true);
				tmScore.text	= _Score.ToString();	// Score
			}
			else
			{
				tmScore.gameObject.SetActive(false);
			}
		
				transform.FindChild("Btn").gameObject.SetActive(false);
			scr.Create(tk2dSpriteCollectionSize.ForTk2dCamera(Camera.main.GetComponent<tk2dCamera>()), null, tk2dBaseSprite.Anchor.MiddleCenter);	// Photo from fk


			if(Application.loadedLevelName == "lvl_01_test")scr.transform.localScale = new Vector3(0.9f, 0.9f, 0.1f);
	}
	
	/// <summary>
	/// Saves today's gift so Init hides the button later, and also hides it at once on the matching
	/// row.
	/// </summary>
	private void PressAddChip()
	{
		Debug.Log ("PressAddChip");

		thisUser.SendGift("Here's a life.", "Request for help", GiftTypes.Life);

		BrameroSaveLoad.SaveDoGiftTodayToFriend(thisUser.Id);

		for (int i = 0; i < BrameroPlayWindowScrollArea.myThis.lstLines.Count; i++) 
		{
			if(BrameroPlayWindowScrollArea.myThis.lstLines[i].thisUser.Id == thisUser.Id)
			{
				BrameroPlayWindowScrollArea.myThis.lstLines[i].transform.FindChild("Btn").gameObject.SetActive(false);
				break;
			}
		}
	}

	void Update()
	{
	
	}



}
