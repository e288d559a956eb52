/*
 * Posts to the feed through FB.Feed and reports the outcome to an optional caller action. It also
 * posts a level-complete custom action through FacebookCustomObject. Only one callback is held at
 * a time, so a second CreateAPost before the first answers replaces the first caller's callback.
 */
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;


public class FacebookFeedManager
{
	private Action<FacebookFeedResults> callback;
	
	public FacebookFeedManager()
	{
	}
	
	
	/// <summary>
	/// Returns without invoking callback when not logged in. A null link defaults to the app's
	/// Facebook page built from FB.AppId, while an empty string is passed through as is.
	/// </summary>
	public void CreateAPost(string title, string caption = "", string description = "", string customImage = "", string toId = "", string _link = null, 
		Action<FacebookFeedResults> callback = null)
	{
		if (!FB.IsLoggedIn) return;
		
		this.callback = callback;
		
		string link = null;
		if (_link == null)
		{
			link = "https://apps.facebook.com/" + FB.AppId;
		}
		else
		{
			link = _link;
		}

		
		FB.Feed(toId, link, title, caption, description, customImage, string.Empty, string.Empty, string.Empty, 
				string.Empty, null, 
				PostCallback);
	}
	
	/// <summary>
	/// Example: level 4 gives the title Level 4 and custom values levelid 4, score and stars,
	/// posted as action complete with type level. The description embeds the opened-levels count
	/// minus one.
	/// </summary>
	public void CreateImplicitPostForLevelComplete(int level, int score, int stars)
	{
		FacebookCustomObject obj = new FacebookCustomObject();
		obj.Title = "Level " + level;
		obj.Description = LangXML.GetText(151) + (ProgressPreferences.instance.GetOpenedLevelsCount() - 1) + LangXML.GetText(152) + " " + LangXML.GetText(153);
		Debug.Log(obj.Description);
		obj.ImageLink = "https://studio.example/games/burgerbombs/facebookpost.PNG";
		obj.Privacy = FacebookPrivacy.Friends;
		obj.ExplicitlyShared = false;
		Dictionary<string, string> customValues = new Dictionary<string, string>();
		customValues["levelid"] = level.ToString();
		customValues["score"] = score.ToString();
		customValues["stars"] = stars.ToString();
		obj.PostObjectUsingCustomAction("complete", "level", customValues);
	}

	/// <summary>
	/// Checks run in order, so a response containing both error and cancelled counts as Failed.
	/// </summary>
	private void PostCallback(FBResult result)
	{
		if (!String.IsNullOrEmpty(result.Error)) {
			FbDebug.Warn("Post not successful!");
			SignalCallback(FacebookFeedResults.Failed);
		}
		else if (result.Text.Contains("error"))
		{
			FbDebug.Warn(result.Text);
			SignalCallback(FacebookFeedResults.Failed);
		}
		else if (result.Text.Contains("cancelled"))
		{
			FbDebug.Warn(result.Text);
			SignalCallback(FacebookFeedResults.Cancelled);
		}
		else {
			SignalCallback(FacebookFeedResults.Successful);
		}
	}
	
	
	private void SignalCallback(FacebookFeedResults result)
	{
		if (callback != null)
		{
			callback(result);
		}
	}
	
}
