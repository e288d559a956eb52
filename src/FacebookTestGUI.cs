/*
 * Debug panel for the Facebook layer, toggled with the D key and redrawn with Unity's
 * immediate-mode GUI on every OnGUI call. It drives FacebookManager.Instance with login and logout
 * buttons. Once the player, its custom properties and the requests manager are loaded, it also
 * shows the player's picture, an implicit-post button, the friends list and the score controls.
 * The fields hold the panel's toggles and the editable level and score, which persist between
 * frames.
 */
using System;
using UnityEngine;

public class FacebookTestGUI : MonoBehaviour 
{
	private bool showGUI = false;
	private int numLife;
	private bool showOnlyAppUsers;
	private bool showFriendsScore;
	private bool showFriends;
	private int buttonHeight = 60;
	/// <summary>
	/// Read once when the component is created, so a later screen size change does not resize the
	/// layout; every width below derives from it.
	/// </summary>
	private int mainWindowWidth = Screen.width - 30;
	private int spacing = 5;
	private int level = 12;
	private int score = 100;
	
	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.D))
		{
			showGUI = !showGUI;
		}
	}
	
	void OnGUI ()
	{
		if(!showGUI)
			return;
		
		// The login button is clickable only in the Initialized state. Its label is the state
		// name, or "Login" when initialized, or the player's name once that is known, which takes
		// precedence.
		GUI.enabled = (FacebookManager.Instance.State == FacebookStates.Initialized);
		
		string label = FacebookManager.Instance.State.ToString();

		if(FacebookManager.Instance.State == FacebookStates.Initialized)
		{
			label = "Login";
		}
		
		if(FacebookManager.Instance.Player != null && !String.IsNullOrEmpty(FacebookManager.Instance.Player.Name))
		{
			label = FacebookManager.Instance.Player.Name;
		}
		
		if(Button(label))
		{
			FacebookManager.Instance.Login();
		}
		
		GUI.enabled = true;

		if(Button("Logout"))
		{
			FacebookManager.Instance.LogOut();
		}
		
		if(FacebookManager.Instance.Player != null && FacebookManager.Instance.Player.IsLoaded 
			&& FacebookManager.Instance.Player.CustomProperties.IsLoaded && FacebookManager.Instance.RequestsManager != null)
		{
			// The name is empty, so only the picture is drawn at row 0, to the right of the
			// buttons at x mainWindowWidth + 10.
			ShowUser("", FacebookManager.Instance.Player.Picture, 0);
			PostImplicit();
			ShowFriends();
			ShowScores();
		}
	}
	
	private void PostImplicit()
	{
		if(Button("Post Implicit"))
		{
			FacebookManager.Instance.FeedManager.CreateImplicitPostForLevelComplete(12, 1234, 2);
		}
	}
	
	private void AskForHelp()
	{
		GUILayout.BeginHorizontal();
		
		GUI.enabled = true;
		
		// Five controls share one row, each capped at a fifth of mainWindowWidth; the gift goes to
		// the first app user only.
		if(GUILayout.Button("Send Gift", GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 5)))
		{
			if(FacebookManager.Instance.Player.Friends.AppUsers.Count > 0)
			{
				FacebookManager.Instance.Player.Friends.AppUsers[0].SendGift("Here's a life.", "Request for help", GiftTypes.Life);
			}
		}
		
		GUI.enabled = true;
		
		GUILayout.Label("Requests: " + FacebookManager.Instance.RequestsManager.Requests.Count.ToString(), GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 5));
		
		// Send Help and Consume Gift are disabled while their lists are empty, and each handler
		// checks the count again before touching element 0.
		GUI.enabled = (FacebookManager.Instance.RequestsManager.Requests.Count > 0);
		
		if(GUILayout.Button("Send Help", GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 5)))
		{
			if(FacebookManager.Instance.RequestsManager.Requests.Count > 0)
			{
				FacebookManager.Instance.RequestsManager.Requests[0].SendGiftForThisRequest("Here's an extra life!", "Gift");
			}
		}
		
		GUI.enabled = true;
		GUILayout.Label("Gifts: " + FacebookManager.Instance.RequestsManager.Gifts.Count.ToString(), GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 5));
		
		GUI.enabled = (FacebookManager.Instance.RequestsManager.Gifts.Count > 0);
		
		if(GUILayout.Button("Consume Gift", GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 5)))
		{
			if(FacebookManager.Instance.RequestsManager.Gifts.Count > 0)
			{
				FacebookManager.Instance.RequestsManager.Gifts[0].ConsumeGift(GiftConsumed);
			}
		}
		
		GUILayout.EndHorizontal();
	}
	
	private void GiftConsumed(AppRequestObject obj)
	{
		Debug.Log("numLife " );
		
		// Only life gifts raise numLife; other gift types are just logged.
		if(obj.GiftType == GiftTypes.Life)
		{
			numLife++;
		}
	}
	
	private void ShowScores()
	{
		// The friends list and the score rows use the same screen area, so scores are hidden while
		// friends are shown.
		if(showFriends)
			return;
		
		GUILayout.Space(spacing);
		
		GUI.enabled = (FacebookManager.Instance.State == FacebookStates.LoggedIn);
		GUILayout.BeginHorizontal();
		
		// Text that fails to parse sets the field to 0 through the out argument, so a non-number
		// is reset on the next frame.
		int.TryParse(GUILayout.TextField(level.ToString(), GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 3)), out level);
		int.TryParse(GUILayout.TextField(score.ToString(), GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 3)), out score);
		
		if(GUILayout.Button("Post Score", GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 3)))
		{
			// The key joins the enum name with the level, for example Score12 for level 12; the
			// value is the score as text.
			FacebookManager.Instance.Player.CustomProperties.Objects.PostNewObject((eFacebookKeys.Score).ToString() + level, score.ToString());
		}
		
		GUILayout.EndHorizontal();
		GUILayout.Space(spacing);
		
		GUI.enabled = true;
		
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("Get scores", GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 3)))
		{
			showFriendsScore = false;
		}
		
		if(GUILayout.Button("Get a friend's scores", GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 3)))
		{
			showFriendsScore = true;
		}
		
		if(GUILayout.Button("Post something", GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 3)))
		{
			FacebookManager.Instance.FeedManager.CreateAPost(
				"Yay, I completed level 3 in Burger Bombs!", 
				"I just completed level 3, scored 13 600 points and got 3 stars.", 
				"Click here to follow my progress!"
			);
		}
		GUILayout.EndHorizontal();
		
		// Rows start at 6, below the controls above; row 6 is drawn at y 6 * (60 + 5) = 390.
		int rowIndex = 6;
		
		if(showFriendsScore)
		{	
			if(FacebookManager.Instance.Player.Friends.AppUsers.Count > 0)
			{
				foreach(var u in FacebookManager.Instance.Player.Friends.AppUsers[0].CustomProperties.Objects)
				{
					ShowKeyValue(u.Key, u.Value, rowIndex++);
				}
			}
		}
		else
		{
			//show your own
			foreach(var u in FacebookManager.Instance.Player.CustomProperties.Objects)
			{
				ShowKeyValue(u.Key, u.Value, rowIndex++);
			}
		}
	}
	
	/// <summary>
	/// Absolute positioning outside the layout: the key is drawn at x 10 and the value at x
	/// mainWindowWidth + 10, both at y rowIndex * (buttonHeight + spacing).
	/// </summary>
	private void ShowKeyValue(string levelId, string score, int rowIndex)
	{
		GUI.enabled = true;
		
		GUI.Label(new Rect(10, rowIndex * (buttonHeight + spacing), mainWindowWidth, buttonHeight), levelId);
		GUI.Label(new Rect(mainWindowWidth + 10, rowIndex * (buttonHeight + spacing), buttonHeight * 2, buttonHeight), score);
	}
	
	private void ShowFriends()
	{
		GUILayout.Space(spacing);
		
		GUI.enabled = true;
		
		GUILayout.BeginHorizontal();
		// Both buttons toggle showFriends, so pressing either one while the list is open closes
		// it; the second also limits the list to friends who installed the app.
		if(GUILayout.Button("Show Friends", GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 2)))
		{
			showFriends = !showFriends;
			showOnlyAppUsers = false;
		}
		
		if(GUILayout.Button("Show Only App Users", GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth / 2)))
		{
			showFriends = !showFriends;
			showOnlyAppUsers = true;
		}
		GUILayout.EndHorizontal();
		
		if(showFriends)
		{
			// Friends start at row 3, y 195, in the area ShowScores would otherwise use.
			int rowIndex = 3;
			
			if(showOnlyAppUsers)
			{
				foreach(var u in FacebookManager.Instance.Player.Friends.AppUsers)
				{
					ShowUser(u.Name, u.Picture, rowIndex++);
				}
			}
			else
			{
				foreach(var u in FacebookManager.Instance.Player.Friends)
				{
					ShowUser(u.Name, u.Picture, rowIndex++);
				}
			}
		}
	}
	
	private void ShowUser(string name, Texture2D picture, int rowIndex)
	{
		GUI.enabled = true;
		
		GUI.Label(new Rect(10, rowIndex * (buttonHeight + spacing), mainWindowWidth, buttonHeight), name);
		
		if(picture == null)
			return;
		
		GUI.Label(new Rect(mainWindowWidth + 10, rowIndex * (buttonHeight + spacing), buttonHeight, buttonHeight), picture);
	}
	
	private bool Button(string label)
	{
		return GUILayout.Button(label, GUILayout.MinHeight(buttonHeight), GUILayout.MaxWidth(mainWindowWidth));
	}
}
