using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// Profile of a Facebook user; the main user also loads friends, and users who have installed the
/// app also load a picture and custom properties.
/// </summary>
public class FacebookUser
{
	public string Id
	{
		get; private set;
	}
	
	public string Name
	{
		get; private set;
	}
	
	public Texture2D Picture
	{
		get; private set;
	}
	
	public bool IsMainUser
	{
		get; private set;
	}
	
	public FacebookUserCollection Friends 
	{
		get; private set;
	}
	
	public bool Installed 
	{
		get; private set;
	}
	
	public bool IsLoaded
	{
		get; private set;
	}
	
	public FacebookUserCustomProperties CustomProperties
	{
		get; private set;
	}
	
	/// <summary>
	/// Sends a gift to this user.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="title">Title.</param>
	/// <param name="giftType">Gift type.</param>
	public AppRequest SendGift(String message, String title, GiftTypes giftType)
	{
		return AppRequest.SendGiftToAUser(message, title, Id, giftType);
	}

	/// <summary>
	/// Asks for help from this user.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="title">Title.</param>
	/// <param name="giftType">Gift type.</param>
	public AppRequest AskForHelp(String message, String title, GiftTypes giftType)
	{
		return AppRequest.AskForHelpFromAUser(message, title, Id, giftType);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FacebookUser"/> class.
	/// </summary>
	/// <param name="id">User identifier.</param>
	/// <param name="isMainUser">If set to <c>true</c> this user is the main user.</param>
	public FacebookUser(string id, bool isMainUser)
	{
		Id = id;
		IsMainUser = isMainUser;
		
		CustomProperties = new FacebookUserCustomProperties(this);
		Friends = new FacebookUserCollection();
		
		RequestUserInfo(isMainUser);
	}
	
	/// <summary>
	/// Used for friends built from the main user's response; it sends no request of its own.
	/// </summary>
	private FacebookUser()
	{
		CustomProperties = new FacebookUserCustomProperties(this);
		Friends = new FacebookUserCollection();
	}
	
	private void RequestUserInfo(bool getFriends)
	{
		IsLoaded = false;
		
		string q = "/" + Id + "?fields=id,name,installed";
			
		if(getFriends)
			q += ",friends.limit(" + FacebookManager.Instance.MaxFriendCount + ").fields(id,name,installed)";

		// UserInfoCallback is a method to be called when the request is complete
		FB.API(q, HttpMethod.GET, UserInfoCallback, null);
	}

	private void UserInfoCallback(FBResult result)
	{
		// On error IsLoaded is never set, so callers waiting on it wait forever.
		if(!String.IsNullOrEmpty(result.Error))
		{
			FbDebug.Warn("UserInfoCallback: " + result.Error);
			return;
		}
		
		var serialized = Json.Deserialize(result.Text) as Dictionary<string, object>;
					
		DeserializeJSONProfile(serialized);
	}
	
	private void DeserializeJSONProfile(Dictionary<string, object> data)
	{
		// Overwrites Id with the value the server returns.
		Id = data["id"].ToString ();
		
		Name = data["name"].ToString ();
		
		if(data.ContainsKey("installed"))
		{
			// Absent "installed" leaves Installed false, so the user counts as a non-app user.
			Installed = Boolean.Parse(data["installed"].ToString());
		}
		
		//Friends
		if(data.ContainsKey("friends"))
		{
			// Friend entries carry no "friends" key, so recursion stops after one level.
			var friendsData = ((data["friends"] as Dictionary<string, object>)["data"]) as List<object>;
					
			foreach(var friendData in friendsData) 
			{				
				var friend = new FacebookUser();
				friend.DeserializeJSONProfile(friendData as Dictionary<string, object>);
				
				Friends.Add(friend);
			}
		}
		
		// App users become loaded only once their picture arrives; other users are loaded right
		// away.
		if(Installed)
		{
			RequestUserPicture(true);
			//for app users send extra custom property request
			CustomProperties.RequestProperties();
		}
		else
		{
			IsLoaded = true;
		}
	}
	
	private void RequestUserPicture(bool redirect)
	{
		if(redirect)
		{
			FB.API(GetPictureURL(Id, FacebookManager.Instance.PictureResolution, FacebookManager.Instance.PictureResolution, null, redirect), HttpMethod.GET, UserPictureCallback);
		}
		else
		{
			FB.API(GetPictureURL(Id, FacebookManager.Instance.PictureResolution, FacebookManager.Instance.PictureResolution, null, redirect), HttpMethod.GET, UserPictureUrlCallback);
		}
	}
	
	/// <summary>
	/// Returns the picture URL from facebook given the facebook user id, desired width and height and picture type.
	/// Valid values for the picture type: small, normal, square.
	/// </summary>
	/// <returns>The picture URL.</returns>
	/// <param name="facebookID">Facebook user identifier.</param>
	/// <param name="width">Width of the output.</param>
	/// <param name="height">Height of the output.</param>
	/// <param name="type">Type.</param>
	private static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null, bool redirect = true)
	{
		// For example Id "5", 100x100, redirect false gives
		// "/5/picture?g&width=100&height=100&redirect=0".
		string url = string.Format("/{0}/picture", facebookID);
		
		var widthString = width != null ? "&width=" + width.ToString() : string.Empty;
		widthString += height != null ? "&height=" + height.ToString() : string.Empty;
		widthString += type != null ? "&type=" + type : string.Empty;
		if(!redirect)
		{
			widthString += "&redirect=0";
		}
		
		if(widthString != string.Empty)
		{
			// The "g" placeholder lets every option start with "&".
			url += "?g" + widthString;
		}
		
		return url;
	}
	
	/// <summary>
	/// On failure it retries once with redirect=0, which returns JSON holding the image URL instead
	/// of the image.
	/// </summary>
	private void UserPictureCallback(FBResult result)
	{
		if(FacebookUtils.CheckForErrors(result))
		{
			FbDebug.Warn("UserPictureCallback: " + result.Error);
			//try alternate method
			RequestUserPicture(false);
			return;
		}
		
		Picture = result.Texture;
		
		IsLoaded = true;
	}
	
	private void UserPictureUrlCallback(FBResult result)
	{
		if(FacebookUtils.CheckForErrors(result))
			return;
		
		// A response without data.url throws here.
		var serialized = Json.Deserialize(result.Text) as Dictionary<string, object>;
		var data = serialized["data"] as Dictionary<string, object>;
		
		var url = data["url"].ToString();

        WWWLoader.Instance.RegisterWWWCallback(new WWW(url), WWWCallback);
	}
	
	private void WWWCallback(WWW request)
	{
		if(!String.IsNullOrEmpty(request.error))
		{
			Debug.Log("WWWCallback: " + request.error);
			return;
		}
		
		// A failed download leaves IsLoaded false.
		Picture = request.texture;
		
		IsLoaded = true;
	}
}
