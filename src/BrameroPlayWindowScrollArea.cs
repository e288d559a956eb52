/*
 * Fills the play window's scrollable friend list for the selected level. SetParameters clears the
 * old rows, adds a row for the player and, when logged in with good loading, one row per app-using
 * friend, then appends each row's layout to the scroll container. When logged in, a row is made
 * only for a user whose score is neither -1 nor 0. Offline, one row shows the locally saved score.
 * Rows are kept in lstLines so Clear can remove their layouts and destroy them.
 */
using UnityEngine;
using System.Collections.Generic;
public class BrameroPlayWindowScrollArea : MonoBehaviour 
{
	public static			BrameroPlayWindowScrollArea	myThis;
	public tk2dUIScrollableArea			scrScrollableArea;
	public Transform					tLines;
	public BrameroPlayWindFriendPhoto      scrPhoto;

	public List<BrameroPlayWindFriendPhoto>	lstLines = new List<BrameroPlayWindFriendPhoto>();

	void Awake()
	{
		myThis		= this;
	}
	
	public void SetParameters()
	{
		Clear();
		
		Vector3 mScale	= new Vector3(1.5f, 1.5f, 1.5f);


		// Set Player data
		SetLinesData(FacebookManager.Instance.Player);

		// Add Friend photos --> SetLinesData

		if(FB.IsLoggedIn && StaticMethods.isGoodLoading)
		{
			for (int i = 0; i < FacebookManager.Instance.Player.Friends.AppUsers.Count; i++) 
			{
				FacebookUser f = FacebookManager.Instance.Player.Friends.AppUsers[i];
				SetLinesData(f);
			}
		}


		for (int i = 0; i < lstLines.Count; i++) 
		{
			tk2dUILayout tUILayout = lstLines[i].GetComponent<tk2dUILayout>();
			// Each row is scaled to 1.5 while it is added to the layout and reset to 1 right
			// afterwards.
			tUILayout.transform.localScale = mScale;
			scrScrollableArea.ContentLayoutContainer.AddLayoutAtIndex(
								tUILayout,
				                    tk2dUILayoutItem.FixedSizeLayoutItem(),
								scrScrollableArea.ContentLayoutContainer.ItemCount
				                  );
			tUILayout.transform.localScale = Vector3.one;
		}
		
		
		if(Application.loadedLevelName == "lvl_01_test")
		{
			GameObject[] objs = GameObject.FindGameObjectsWithTag("FriendFoto");
			
			for (int i = 0; i < objs.Length; i++) 
			{
				// In the test scene, tagged photos are scaled to 0.9 unless the user is logged in
				// and loading succeeded, in which case they are scaled to 0.009.
				if(!FB.IsLoggedIn  || FB.IsLoggedIn && !StaticMethods.isGoodLoading)
				{
					objs[i].transform.localScale= new Vector3(0.9f, 0.9f, 0.1f);
				}
				else
				{
					objs[i].transform.localScale= new Vector3(0.009f, 0.009f, 0.1f);
				}
			}
		}
	}
	
	// Удаляет все Friend Photos из ScrollArea
	public void Clear()
	{
		// Layouts are taken out of the container before their objects are destroyed.
		for (int i = 0; i < lstLines.Count; i++) 
		{
			tk2dUILayout	tUILayout = lstLines[i].GetComponent<tk2dUILayout>();
			scrScrollableArea.ContentLayoutContainer.RemoveLayout(tUILayout);
		}
		
		if(lstLines.Count > 0)
		{
			for (int i = 0; i < lstLines.Count; i++) 
			{
				Destroy(lstLines[i].gameObject);
			}
		}
		lstLines.Clear();
	}
	
	// Add Line for each user
	// Init new FriendPhoto
	private void SetLinesData(FacebookUser _user)
	{
        // Online, users are filtered by their score for PressLevel; offline, every call makes a
        // row, though SetParameters calls it only once there, for the player.
        if (FB.IsLoggedIn && StaticMethods.isGoodLoading)
		{
			// Get friend's result
			int curScore = _user.CustomProperties.GetData(BrameroCamAdmin.PressLevel).Score;

			// Show only ones, who got some result
       		if (curScore != -1 && curScore != 0)
			{
				// Add photo
				BrameroPlayWindFriendPhoto TempLine = (BrameroPlayWindFriendPhoto)Instantiate(scrPhoto);
				
				TempLine.Init(_user);
				
				lstLines.Add(TempLine);
				TempLine.transform.parent		= tLines;
				TempLine.transform.localPosition= Vector3.zero;
			}
		}
		else
		{
			BrameroPlayWindFriendPhoto TempLine = (BrameroPlayWindFriendPhoto)Instantiate(scrPhoto);
			// The offline row shows the local progress score for the level instead of any user
			// data.
			TempLine.Init(ProgressPreferences.instance.GetLevel(BrameroCamAdmin.PressLevel).score);
			lstLines.Add(TempLine);
			TempLine.transform.parent		= tLines;
			TempLine.transform.localPosition= Vector3.zero;
		}
	}
}
