using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

/// <summary>
/// One outgoing request. Its State is updated from the platform's reply, and the optional callback
/// then receives this object, except when the reply is an error.
/// </summary>
public class AppRequest
{
    private AppRequest(Action<AppRequest> callback)
    {
        // State reads Sending from construction until SendRequestCallback runs.
        State = States.Sending;
        this.callback = callback;
    }

    #region Delegates & callbacks

    private Action<AppRequest> callback;


    #endregion


    #region Public properties

    public string Id { get; private  	set; }
    public States State { get; private set; }
    public List<string> Recievers { get; private set; }
	
	#endregion
	
	#region Static Request methods
	
    /// <summary>
    /// Creates an AppRequest for request for help. 
    /// Dialog is shown that contains the friends UI.
    /// Friends must already be using the app for this to work
    /// </summary>
    /// <returns>AppRequest object</returns>
    /// <param name="message">Message.</param>
    /// <param name="title">Title.</param>
    /// <param name="excludeIds">Exclude ids.</param>
    /// <param name="callback">Optional callback</param>
    public static AppRequest AskForHelp(string message, string title, GiftTypes giftType, List<string> excludeIds = null, Action<AppRequest> callback = null)
    {
        var request = new AppRequest(callback);
        var maxRecipients = 1;
        var data = AppRequestObject.GetDataForHelpRequest(giftType);

		// The "app_users" filter limits the picker to friends already using the app. Ids in
		// excludeIds are left out of it, and one recipient is allowed per request.
		FB.AppRequest(message, filters: "[\"app_users\"]",excludeIds: GetArray(excludeIds), maxRecipients: maxRecipients, data: data, title: title, callback: request.SendRequestCallback);

		return request;
    }

    /// <summary>
    /// Creates an AppRequest for request for help from a specific user.
    /// </summary>
    /// <returns>AppRequest object</returns>
    /// <param name="message">Message.</param>
    /// <param name="title">Title.</param>
    /// <param name="userId">User identifier.</param>
    /// <param name="callback">Optional callback</param>
    public static AppRequest AskForHelpFromAUser(string message, string title, string userId, GiftTypes giftType, Action<AppRequest> callback = null)
    {
        var request = new AppRequest(callback);
        var data = AppRequestObject.GetDataForHelpRequest(giftType);
		request.SendRequestUsingAppRequestDialog(message, title, data, userId);
        return request;
    }

    /// <summary>
    /// Creates an AppRequest for sending a gift
    /// Dialog is shown that contains the friends UI.
    /// Friends must already be using the app for this to work
    /// </summary>
    /// <returns>AppRequest object</returns>
    /// <param name="message">Message.</param>
    /// <param name="title">Title.</param>
    /// <param name="onlyAppUsers">If set to <c>true</c> use the if filter "app_users" is applied which only shows people using the App to pick from.</param>
    /// <param name="callback">Optional callback</param>
    public static AppRequest SendGift(string message, string title, GiftTypes giftType, bool onlyAppUsers, Action<AppRequest> callback = null)
    {
        var request = new AppRequest(callback);
        var maxRecipients = 1;
        var data = AppRequestObject.GetDataForGift(giftType);

        string filter = null;
        if (onlyAppUsers)
		{
            filter = "[\"app_users\"]";
        }

		// A null filter applies no restriction, so any friend can be picked.
		FB.AppRequest(message, filters: filter, maxRecipients: maxRecipients, data: data, title: title, callback: request.SendRequestCallback);

		return request;
	}

    /// <summary>
    /// Creates an AppRequest for sending a gift to a specific user
    /// A small dialog that must be login in to is presented 
    /// Friends do not have to be using the application for this to work
    /// </summary>
    /// <returns>AppRequest object</returns>
    /// <param name="message">Message.</param>
    /// <param name="title">Title.</param>
    /// <param name="userId">User identifier.</param>
    /// <param name="callback">Optional callback</param>
    public static AppRequest SendGiftToAUser(string message, string title, string userId, GiftTypes giftType, Action<AppRequest> callback = null)
    {
        var request = new AppRequest(callback);
        var data = AppRequestObject.GetDataForGift(giftType);
		request.SendRequestUsingAppRequestDialog(message, title, data, userId);
        return request;
    }

    #endregion

    ///////////////////////////////PRIVATE METHODS////////////////////////////////
	
	private void SendRequestUsingAppRequestDialog(string message, string title, string data, string userId)
	{
        // Passing the id in "to" fixes the single recipient, so maxRecipients is left null and an
        // empty filter is given.
        FB.AppRequest(message, filters: string.Empty, maxRecipients: null, data: data, title: title,to: new string[] { userId }, callback: SendRequestCallback);
	}

    private void SendRequestUsingAPICall(string message, string title, string data, string userId)
    {
		var postData = new Dictionary<string, string>();

		var toData = new Dictionary<string, string>();
		toData["id"] = userId;
		postData["to"] = Json.Serialize(toData);

		var fromData = new Dictionary<string, string>();
		fromData["id"] = FacebookManager.Instance.Player.Id;
		postData["from"] = Json.Serialize(fromData);

		postData["message"] = message;
		postData["data"] = data;
        FB.API(userId + "/" + "apprequests", HttpMethod.POST, SendRequestCallback, postData);
    }

    /// <summary>
    /// Errors are checked first. On error, State becomes ErrorSending and the method returns before
    /// the callback, so callers never hear about failed sends.
    /// </summary>
    private void SendRequestCallback(FBResult result)
    {
        if (FacebookUtils.CheckForErrors(result))
        {
            State = States.ErrorSending;
            return;
        }
        else if (result.Text.Contains("cancelled"))
        {
            FbDebug.Warn("SendRequestCallback: " + result.Text);
            State = States.Cancelled;
        }
        else
        {
            FbDebug.Log("SendRequestCallback: " + result.Text);
            DeserializeRequest(result.Text);
            State = States.Sent;
		}

        if (callback != null)
        {
            callback(this);
        }
    }

    /// <summary>
    /// Expects a JSON object with "request" (the new request id) and "to" (a list of recipient
    /// ids). A missing key throws KeyNotFoundException.
    /// </summary>
    private void DeserializeRequest(string result)
    {
        var result_dict  = Json.Deserialize(result) as Dictionary<string, object>;
        Id = result_dict["request"].ToString();
        var to = result_dict["to"] as List<object>;
        Recievers = new List<string>();
        foreach (var id in to)
        {
            Recievers.Add(id.ToString());
        }
    }

    #region Enums

    public enum States
    {
        None,
        Sending,
        ErrorSending,
        Cancelled,
        Sent
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// A null list stays null rather than becoming an empty array.
    /// </summary>
    private static string[] GetArray(List<string> list)
    {
        if (list == null)
        {
            return null;
        }
        var array = new string[list.Count];
        list.CopyTo(array);
        return array;
    }

	#endregion
}
