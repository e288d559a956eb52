using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// Requests manager.
/// </summary>
public class RequestsManager
{
	/// <summary>
	/// Gets the requests.
	/// </summary>
	/// <value>The requests.</value>
	public List<AppRequestObject> Requests { get; private set; }
	
	/// <summary>
	/// Gets the gifts.
	/// </summary>
	/// <value>The gifts.</value>
	public List<AppRequestObject> Gifts { get; private set; }
	
	private const string RequestHelpMessage = "Please help, I need energy.";
	private const string RequestHelpTitle = "Ask for help";
	
	/// <summary>
	/// Initializes a new instance of the <see cref="RequestsManager"/> class.
	/// </summary>
	public RequestsManager()
	{
		Requests = new List<AppRequestObject>();
		Gifts = new List<AppRequestObject>();
	}

	/// <summary>
	/// Gets available requests and fills Requests and Gifts collections.
	/// </summary>
	public void GetRequests()
	{
		FB.API("me/apprequests", HttpMethod.GET, GetAppRequestsCallback);
	}
	
	/// <summary>
	/// Sends a request for help.
	/// </summary>
	public AppRequest RequestForHelp(String message, String title, GiftTypes giftType, List<string> excludeIds = null, Action<AppRequest> callback = null)
	{
		return AppRequest.AskForHelp(message, title, giftType, excludeIds, callback);
	}
	
	/// <summary>
	/// Removes the request from both lists, whichever one holds it.
	/// </summary>
	internal void SignalRequestRemoved(AppRequestObject appRequestObject)
	{
		Requests.Remove(appRequestObject);
		Gifts.Remove(appRequestObject);
	}
	
	/// <summary>
	/// Refills both lists, so calling GetRequests twice keeps each request once.
	/// </summary>
	private void GetAppRequestsCallback(FBResult result)
	{
		if(FacebookUtils.CheckForErrors(result))
			return;
		Requests.Clear();
		Gifts.Clear();

		var serialized = Json.Deserialize(result.Text) as Dictionary<string, object>;
		// A response without "data" throws in the loop below.
		var appRequestsData= serialized["data"] as List<object>;

		foreach(var requestData in appRequestsData) 
		{				
			var appReq = AppRequestObject.Deserialize(requestData as Dictionary<string, object>);
			switch (appReq.RequestType) 
			{
				case AppRequestObject.RequestTypes.RequestForHelp:
					Requests.Add(appReq);
					break;
				case AppRequestObject.RequestTypes.Gift:
					Gifts.Add(appReq);
					break;
				default:
					//delete
					appReq.DeleteObject();
				break;
			}
		}
	}
}
