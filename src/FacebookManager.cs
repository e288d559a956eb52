/*
 * Persistent Unity singleton that initializes the Facebook SDK, logs the player in and builds the
 * player's FacebookUser once the granted permissions match the configured ones. State becomes
 * Initialized after FB.Init, then LoggingIn and LoggedIn during login. CancelLoading moves it to
 * Cancelled, and StartLoading or Login leaves it. The custom object classes read the lowercased
 * name fields through Instance to build Graph paths and read response fields, so Awake must run
 * before them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;

public class FacebookManager : MonoBehaviour 
{
	/// <summary>
	/// Passed unchanged to FB.Login, and split into permissionTokens for CheckPermissions.
	/// </summary>
	public string Permissions = "publish_actions,email";
	public string AppNamespace = "appnamespace";
	public string CustomTypeName = "typename";
	public string CustomTypeKeyFieldName = "key";
	public string CustomTypeValueFieldName = "value";
	public string CustomActionName = "actionname";
	public int MaxFriendCount = 500;
	public int PictureResolution = 64;
	public bool OnlyLoginIfHasPermissions = true;
	
	/// <summary>
	/// Trimmed, lowercased permission names taken from Permissions in Awake.
	/// </summary>
	private List<string> permissionTokens;
	
	
	
	public static FacebookManager Instance
	{
		get;
		private set;
	}
	
	public FacebookStates State
	{
		get;
		private set;
	}
	
	public FacebookUser Player
	{
		get;
		private set;
	}
	
	public RequestsManager RequestsManager
	{
		get;
		private set;
	}
	
	public FacebookFeedManager FeedManager
	{
		get;
		private set;
	}
	
	/// <summary>
	/// False while Player is null, including after CancelLoading. True only when the main user, its
	/// properties, and every friend using the app plus their properties are loaded.
	/// </summary>
	public bool IsLoaded
	{
		get 
		{
			if (Player == null) return false;
			if (!Player.IsLoaded) return false;
			if (!Player.CustomProperties.IsLoaded) return false;
			
			foreach(FacebookUser friend in Player.Friends.AppUsers)
			{
				if (!friend.IsLoaded) return false;
				if (!friend.CustomProperties.IsLoaded) return false;
			}
			return true;
		}
	}
	
	
	/// <summary>
	/// From Cancelled, this first rebuilds Player through StartLoading. If the session is still
	/// logged in, that is all it does.
	/// </summary>
	public void Login()
	{
		if (State == FacebookStates.Cancelled)
		{
			StartLoading();
		}
		
		if (FB.IsLoggedIn) return;
		
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			State = FacebookStates.LoggingIn;
			FB.Login(this.Permissions, LoginCallback);
		}
		else		{ BrameroFailConnect.Init();
		}
	}
	
	/// <summary>
	/// Does nothing while State is Uninitialized; otherwise it returns to Initialized from any
	/// state, Cancelled included.
	/// </summary>
	public void LogOut()
	{
		if (State == FacebookStates.Uninitialized) return;
		
		FB.Logout();

		State = FacebookStates.Initialized;
	}
	
	/// <summary>
	/// Only acts from LoggedIn. Afterward IsLoaded is false and RequestsManager is null until
	/// StartLoading or a new login.
	/// </summary>
	public void CancelLoading()
	{
		if (State != FacebookStates.LoggedIn) return;
	
		Player = null;
		RequestsManager = null;
		
		State = FacebookStates.Cancelled;
	}
	
	/// <summary>
	/// Rebuilds the same objects as a successful permission check, without querying permissions
	/// again.
	/// </summary>
	public void StartLoading()
	{
		if (State != FacebookStates.Cancelled) return;
		
		Player = new FacebookUser("me", isMainUser:true);
		RequestsManager = new RequestsManager();
		RequestsManager.GetRequests();
		
		State = FacebookStates.LoggedIn;
		StaticMethods.myThis.FaceBookConnectOn();
	}
	
	void Awake() 
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		
		// Lowercased once, before any request is built, so every later path and field lookup uses
		// the lowercased form.
		this.AppNamespace = AppNamespace.ToLower();
		this.CustomTypeName = CustomTypeName.ToLower();
		this.CustomTypeKeyFieldName = CustomTypeKeyFieldName.ToLower();
		this.CustomTypeValueFieldName = CustomTypeValueFieldName.ToLower();
		this.CustomActionName = CustomActionName.ToLower();
		
		// Example: "publish_actions, Email" becomes publish_actions and email.
		permissionTokens = new List<string>(Permissions.Split(','));
		for (int i=0; i<permissionTokens.Count; i++)
		{
			permissionTokens[i] = permissionTokens[i].Trim().ToLower();
		}
		
		// Created here so both managers exist before login; a successful login replaces
		// RequestsManager.
		RequestsManager = new RequestsManager();
		FeedManager = new FacebookFeedManager();
		
		
		FB.Init(OnInitComplete, OnHideUnity);
	}
	
	
	private void OnInitComplete()
	{
		State = FacebookStates.Initialized;
		
		// An existing session skips FB.Login and goes straight to the permission check.
		if (FB.IsLoggedIn) 
		{
			State = FacebookStates.LoggingIn;
			OnLoggedIn();
		}
	}
	
	// Unity will call OnHideUnity(false) when the application loses focus
	// and will call OnHideUnity(true) when the application regains focus
	private void OnHideUnity(bool isGameShown)
	{
		if (isGameShown)
		{
			Time.timeScale = 1;
		}
		else
		{
			Time.timeScale = 0;
		}
		Debug.Log("OnHideUnity() " + isGameShown);
	}
	
	
	
	private void LoginCallback(FBResult result)
	{
		// An error is only logged; FB.IsLoggedIn decides the outcome.
		if (!String.IsNullOrEmpty(result.Error))
		{
			FbDebug.Warn("LoginCallback: " + result.Error);
		}
	
		if (FB.IsLoggedIn)
		{
			OnLoggedIn();
		}
		else
		{
			Debug.LogWarning("FB Login cancelled! ");
			State = FacebookStates.Initialized;
		}
	}
	
	private void OnLoggedIn()
	{
		FB.API("me/permissions", HttpMethod.GET, PermissionsCallback);
		StaticMethods.myThis.FaceBookConnectOn();
	}
	
	private void PermissionsCallback(FBResult result) 
	{
      if (!String.IsNullOrEmpty(result.Error)) 
	  {
         FbDebug.Warn("PermissionsCallback: " + result.Error);
         LogOut();
         return;
      }
	  
     // With OnlyLoginIfHasPermissions false, missing permissions are only logged and login
     // proceeds.
     if (!CheckPermissions(result.Text) && OnlyLoginIfHasPermissions) 
	  {
         LogOut();
      }
	  else 
	  {
         Player = new FacebookUser("me", isMainUser:true);
         RequestsManager = new RequestsManager();
         RequestsManager.GetRequests();
         State = FacebookStates.LoggedIn;
      }
	  
	}
	
	/// <summary>
	/// Reads data[0] as a map from permission name to grant value and counts configured names whose
	/// value is 1. Example: with publish_actions and email configured and only email at 1, 1 &lt; 2
	/// returns false. An empty data list throws at data[0], and a token listed twice is required
	/// twice but can match only once.
	/// </summary>
	private bool CheckPermissions(string repsonse)
	{
		Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(repsonse) as Dictionary<string, object>;
		List<object> data = dict["data"] as List<object>;
		Dictionary<string, object> checklist = data[0] as Dictionary<string, object>;
		
		int grantedCount = 0;
		foreach(KeyValuePair<string, object> keyValue in checklist)
		{
			if (permissionTokens.Contains(keyValue.Key) && keyValue.Value.ToString() == "1")
			{
				grantedCount ++;
			}
		}
		
		if (grantedCount < permissionTokens.Count)
		{
			FbDebug.Warn("Player doesn't have needed permissions.");
			return false;
		}
		return true;
	}
}
