/*
 * Models one custom object and moves it through posting, updating and deleting against the Graph
 * API. The public post methods check IsPosted and build a request path from the FacebookManager
 * singleton's namespace, type and action names. They share the private Post overloads, which turn
 * the object's fields into nested JSON form parameters. The callbacks run after FB.API answers:
 * they set Id from the response after a post and clear it after a delete, so Id is the state every
 * guard reads. Deserialize builds an instance from a Graph response and marks it loaded.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class FacebookCustomObject
{
	private const string PrivacySelf = "SELF";
	private const string PrivacyFriends = "ALL_FRIENDS";
	private const string PrivacyEveryone = "EVERYONE";
	
	/// <summary>
	/// Strings start empty rather than null because Post puts them straight into dictionaries that
	/// GetDictionaryJSON reads with StartsWith. ImageLink stays null, which the custom-action Post
	/// treats as no image.
	/// </summary>
	public FacebookCustomObject()
	{
		Title = String.Empty;
		Key = String.Empty;
		Value = String.Empty;
		Description = String.Empty;
		Privacy = FacebookPrivacy.Friends;
	}
	
	/// <summary>
	/// Set only by Deserialize and the callbacks. A null or empty value means not posted, which
	/// IsPosted and every guard rely on.
	/// </summary>
	public string Id
	{
		get;
		private set;
	}
	
	public string Title
	{
		get;
		set;
	}
	
	public string Description
	{
		get;
		set;
	}
	
	public string ImageLink
	{
		get;
		set;
	}
	
	/// <summary>
	/// Read only by the custom-action Post, which then adds the fb:explicitly_shared parameter.
	/// </summary>
	public bool ExplicitlyShared
	{
		get;
		set;
	}
	
	/// <summary>
	/// Read only by the custom-action Post; the simple Post sends the friends value whatever this
	/// holds.
	/// </summary>
	public FacebookPrivacy Privacy
	{
		get;
		set;
	}
	
	/// <summary>
	/// Sent inside the data object under CustomTypeKeyFieldName. The customValues overload ignores
	/// Key and Value, and the unique collection uses Key as its dictionary key.
	/// </summary>
	public string Key
	{
		get;
		set;
	}
	
	public string Value
	{
		get;
		set;
	}
	
	public bool IsPosted 
	{
		get { return !string.IsNullOrEmpty(Id); }
	}
	
	/// <summary>
	/// True only for instances made by Deserialize; the collections wait on it before reporting
	/// themselves loaded.
	/// </summary>
	public bool IsLoaded
	{
		get;
		set;
	}
	
	
	public static FacebookCustomObject Deserialize(string data) 
	{
		// If the text is not a JSON object, the cast yields null and the dictionary overload fails
		// on it.
		var dict = Facebook.MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
		return Deserialize(dict);
	}
	
	public static FacebookCustomObject Deserialize(Dictionary<string, object> data) 
	{
		FacebookCustomObject obj = new FacebookCustomObject();
		// The id key is required; if it is missing, the dictionary indexer throws
		// KeyNotFoundException.
		obj.Id = data["id"].ToString();
		if (data.ContainsKey("data"))
		{
			var dataObj = data["data"] as Dictionary<string, object>;
			// Key and Value are copied only when both configured fields are present. Otherwise
			// they stay empty, which makes the unique collection delete the object.
			if (dataObj.ContainsKey(FacebookManager.Instance.CustomTypeKeyFieldName) && dataObj.ContainsKey(FacebookManager.Instance.CustomTypeValueFieldName))
			{
				obj.Key = dataObj[FacebookManager.Instance.CustomTypeKeyFieldName].ToString();
				obj.Value = dataObj[FacebookManager.Instance.CustomTypeValueFieldName].ToString();
			}
		}
		
		obj.IsLoaded = true;
		return obj;
	}
	
	/// <summary>
	/// Posts to me/objects/namespace:type with the object under the object parameter; for example,
	/// namespace game and type item give me/objects/game:item. Id arrives later through
	/// PostObjectCallback.
	/// </summary>
	public void PostObjectSimple()
	{
		if (IsPosted)
		{
			FbDebug.Warn("Object is already posted!");
			return;
		}
		string type = FacebookManager.Instance.AppNamespace + ":" + FacebookManager.Instance.CustomTypeName;
		string request = "me/objects/" + type;
		Post(request, "object", PostObjectCallback);
	}
	
	/// <summary>
	/// Publishes the configured action with the object nested under the custom type name, for
	/// example me/game:collect with parameter item. Id is later taken from the id in the action
	/// response.
	/// </summary>
	public void PostObjectUsingCustomAction()
	{
		if (IsPosted)
		{
			FbDebug.Warn("Object is already posted. You can update its values using the UpdateObject() function.");
			return;
		}
		string request = "me/" + FacebookManager.Instance.AppNamespace + ":" + FacebookManager.Instance.CustomActionName;
		Post(request, FacebookManager.Instance.CustomTypeName, PostObjectUsingActionCallback);
	}
	
	/// <summary>
	/// Caller picks the action and type names, and customValues replace Key and Value as the data
	/// object.
	/// </summary>
	public void PostObjectUsingCustomAction(string actionName, string typeName, Dictionary<string, string> customValues)
	{
		if (IsPosted)
		{
			FbDebug.Warn("Object is already posted. You can update its values using the UpdateObject() function.");
			return;
		}
		string request = "me/" + FacebookManager.Instance.AppNamespace + ":" + actionName;
		Post(request, typeName, PostObjectUsingActionCallback, customValues);
	}
	
	/// <summary>
	/// Posts the current fields to the object's own Id path. The response only passes through the
	/// error check and changes no state.
	/// </summary>
	public void UpdateObject()
	{
		if (!IsPosted)
		{
			FbDebug.Warn("Object is not posted, so it cannot be updated.");
			return;
		}
		string request = Id;
		Post(request, "object", UpdateObjectCallback);
	}
	
	/// <summary>
	/// Id is cleared only in the callback, so IsPosted stays true until the delete response
	/// arrives.
	/// </summary>
	public void DeleteObject()
	{
		if (!IsPosted)
		{
			FbDebug.Warn("Object is not posted, so it cannot be deleted.");
			return;
		}
		string request = Id;
		FB.API(request, HttpMethod.DELETE, DeleteObjectCallback);
	}
	
	
	/// <summary>
	/// Builds three layers: Key and Value become the data JSON, data and title become the object
	/// JSON, and that JSON plus a privacy JSON become the form parameters. Example: field names key
	/// and value with k and v give {"title":"","data":{"key":"k","value":"v"}}.
	/// </summary>
	private void Post(string request, string objectName, FacebookDelegate callback)
	{
		Title = string.Empty; // A little trick we use to be able to create an object without a title
		
		// Prepare the json string for the custom type
		
		Dictionary<string, string> jsonDict = new Dictionary<string, string>();
		// Add throws if both configured field names are the same string, because they would
		// collide as keys.
		jsonDict.Add(FacebookManager.Instance.CustomTypeKeyFieldName, Key);
		jsonDict.Add(FacebookManager.Instance.CustomTypeValueFieldName, Value);
		
		string miniDict = Json.Serialize(jsonDict);
	
		
		// Continue preparing the final json dict and string
		
		jsonDict = new Dictionary<string, string>();
		jsonDict.Add("title", Title);
		jsonDict.Add("data", miniDict);
		
		string dictionary = GetDictionaryJSON(jsonDict);
		
		
		jsonDict = new Dictionary<string, string>();
		jsonDict.Add(objectName, dictionary);
		// Privacy is not read here, so every object sent through this overload gets the friends
		// privacy value.
		jsonDict.Add("privacy", "{\"value\":\"" + PrivacyFriends + "\"}");
		
		FB.API(request, HttpMethod.POST, callback, jsonDict);
	}
	
	/// <summary>
	/// Unlike the other overload, this one keeps Title, adds Description and an optional image, and
	/// reads Privacy and ExplicitlyShared.
	/// </summary>
	private void Post(string request, string objectName, FacebookDelegate callback, Dictionary<string, string> customValues)
	{
		string miniDict = Json.Serialize(customValues);
	
		var jsonDict = new Dictionary<string, string>();
		jsonDict.Add("title", Title);
		jsonDict.Add("description", Description);
		jsonDict.Add("data", miniDict);
		
		// The image key is left out entirely when ImageLink is null or empty.
		if (!string.IsNullOrEmpty(ImageLink))
		{
			jsonDict["image"] = ImageLink;
		}
		
		string jsonStr = GetDictionaryJSON(jsonDict);
		
		jsonDict = new Dictionary<string, string>();
		jsonDict.Add(objectName, jsonStr);
		
		// GetString throws for a Privacy value outside its three cases, before any request is
		// sent.
		jsonDict["privacy"] = "{\"value\":\"" + Privacy.GetString() + "\"}";
		if (ExplicitlyShared)
		{
			jsonDict["fb:explicitly_shared"] = "true";
		}
		
		FB.API(request, HttpMethod.POST, callback, jsonDict);
	}
	
	
	/// <summary>
	/// The response is a JSON object whose "id" becomes Id.
	/// </summary>
	private void PostObjectCallback(FBResult result)
	{
		if (HasErrors(result)) return;
		// Deserialize is used only to read the id out of the response; the temporary object is
		// discarded.
		Id = Deserialize(result.Text).Id;
	}
	
	private void PostObjectUsingActionCallback(FBResult result)
	{
		if (HasErrors(result)) return;
		Id = Deserialize(result.Text).Id;
	}
	
	private void UpdateObjectCallback(FBResult result)
	{
		if (HasErrors(result)) return;
	}
	
	private void DeleteObjectCallback(FBResult result)
	{
		if (HasErrors(result)) return;
		// Clearing Id makes IsPosted false, so the same instance can be posted again.
		Id = null;
	}
	
	
	/// <summary>
	/// Values starting with "{" are embedded raw as nested JSON; all others are quoted and
	/// escaped. An empty dictionary makes Substring take length -1 and throw.
	/// </summary>
	private static string GetDictionaryJSON(Dictionary<string, string> dictionary)
	{
		string jsonStr = string.Empty;
		foreach(var kvp in dictionary)
		{
			jsonStr += "\"" + kvp.Key + "\":";
			if (kvp.Value.StartsWith("{"))
			{
				jsonStr += kvp.Value + ",";
			}
			else
			{
				jsonStr += Json.Serialize(kvp.Value) + ",";
			}
		}
		// Drops the trailing comma after the last pair; for example, the single pair a=x yields
		// {"a":"x"}.
		return "{" + jsonStr.Substring(0, jsonStr.Length - 1) + "}";
	}
	
	
	/// <summary>
	/// A non-null Error, or response text containing the substring error anywhere, counts as
	/// failure and is logged.
	/// </summary>
	private bool HasErrors(FBResult result)
	{
		if (result.Error != null) {
			FbDebug.Warn(result.Error);
			return true;
		} else if (result.Text != null && result.Text.Contains("error")) {
			FbDebug.Warn(result.Text);
			return true;
		}
		return false;
	}
}
