/*
 * Represents one incoming app request, holding its id, its sender and receiver, and the request
 * and gift type read from the JSON string in its "data" field. Deserialize builds instances from a
 * Graph response, and the two GetData methods build the JSON that senders attach, so field names
 * and enum names must match what the parsers expect. Deletion always goes through DeleteObject,
 * which sets State to Deleting and issues an HTTP DELETE on Id. Its callback then marks the
 * request Deleted or ErrorDeleting, and on success notifies RequestsManager and the delegate
 * stored by ConsumeGift.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class AppRequestObject
{
    /// <summary>
    /// These keys are shared by the serializers and Deserialize, so renaming them stops requests
    /// that were already sent from parsing.
    /// </summary>
    private const string requestTypeFieldName = "requesttype";
    private const string giftTypeFieldName = "gifttype";
    /// <summary>
    /// Set only by ConsumeGift and called only after a successful delete, so a plain DeleteObject
    /// call never triggers it.
    /// </summary>
    private Action<AppRequestObject> deletionSuccessDelegate;

    #region Public properties

    public string Id { get; private  	set; }
    public string SenderId { get; private  	set; }
    public string ReceiverId { get; private  	set; }

    public AppRequestObject.RequestTypes RequestType { get; private set;}
    public GiftTypes GiftType { get; private set;}
	public States State { get; private set; }

	#endregion

    #region Public methods

    public void SendGiftForThisRequest(string message, string title)
    {
        // Acts only when no delete is pending or finished, so it may run again until the gift is
        // sent and after ErrorDeleting.
        if (State != States.None && State != States.ErrorDeleting)
        {
            return;
        }

        var data = AppRequestObject.GetDataForGift(GiftType);

        // The gift goes back to the sender of this request, and the empty filter and null limit
        // leave the dialog unrestricted.
        FB.AppRequest(message, filters: string.Empty, maxRecipients: null, data: data, title: title, to: new string[] { SenderId }, callback: SendGiftCallback);
	}

	private void SendGiftCallback(FBResult result)
	{
        // A cancelled dialog shows up only as "cancelled" in the response text, so the request is
        // deleted only when that word is absent and no error was reported.
        if (!FacebookUtils.CheckForErrors(result) && !result.Text.Contains("cancelled"))
            DeleteObject();
	}

    public void DeleteObject()
    {
        // Set before the call goes out, so that SendGiftForThisRequest ignores repeated sends
        // while the delete is in flight.
        State = States.Deleting;
        FB.API(Id, HttpMethod.DELETE, DeleteObjectCallback, null);
    }

    public void ConsumeGift(Action<AppRequestObject> success)
    {
        // This replaces any earlier delegate, and a failed delete never calls it.
        deletionSuccessDelegate = success;
        DeleteObject();
    }

	#endregion

    #region Static Create methods

    public static AppRequestObject Deserialize(Dictionary<string, object> response)
    {
        var request = new AppRequestObject();
        request.Id = response["id"].ToString();
        // "to" and "from" must each be an object with an "id"; a missing key throws, and a value
        // that is not an object leaves null to be indexed.
        request.ReceiverId = (response["to"] as Dictionary<string, object>)["id"].ToString();
        request.SenderId = (response["from"] as Dictionary<string, object>)["id"].ToString();

        // Without "data", RequestType and GiftType keep their default enum values.
        if (response.ContainsKey("data"))
        {
            // "data" holds JSON text inside the response and is parsed a second time, and once it
            // is present both type keys are required.
            var data = Json.Deserialize(response["data"].ToString()) as Dictionary<string, object>;
            request.RequestType = ParseRequestTypes(data[requestTypeFieldName].ToString());
            request.GiftType = ParseGiftTypes(data[giftTypeFieldName].ToString());
        }
        return request;
    }

	#endregion

    #region Private Methods

    private void DeleteObjectCallback(FBResult result)
    {
        if (FacebookUtils.CheckForErrors(result))
        {
            State = States.ErrorDeleting;
        }
        else
        {
            State = States.Deleted;
            // The manager is told about the removal before the caller's delegate runs.
            FacebookManager.Instance.RequestsManager.SignalRequestRemoved(this);
            if (deletionSuccessDelegate != null)
                deletionSuccessDelegate(this);
        }
    }

    #region Static serializing methods

    public static string GetDataForHelpRequest(GiftTypes giftTypes)
    {
       var dictionary = new Dictionary<string, object>();
        dictionary[requestTypeFieldName] = RequestTypes.RequestForHelp.ToString();
        dictionary[giftTypeFieldName] = giftTypes.ToString();
        return Json.Serialize(dictionary);
    }

    public static string GetDataForGift(GiftTypes giftTypes)
    {
        var dictionary = new Dictionary<string, object>();
        dictionary[requestTypeFieldName] = RequestTypes.Gift.ToString();
        dictionary[giftTypeFieldName] = giftTypes.ToString();
        return Json.Serialize(dictionary);
    }

    #endregion


    #region Parse enums

    private static RequestTypes ParseRequestTypes(string value)
    {
        // The match ignores case, so "gift" parses to Gift; a name that is not in the enum throws.
        return (RequestTypes) Enum.Parse(typeof(RequestTypes), value, true);
    }

    private static GiftTypes ParseGiftTypes(string value)
    {
        return (GiftTypes)Enum.Parse(typeof(GiftTypes), value, true);
    }

    #endregion

    #endregion

    #region Enums

    public enum RequestTypes
    {
        None,
        RequestForHelp,
        Gift
    }

    public enum States
    {
        None,
        Deleting,
        Deleted,
        ErrorDeleting
    }

    #endregion

}
