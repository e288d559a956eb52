/*
 * Holds one user's custom objects and loads them from the Graph API. RequestObjects picks a path
 * by user: the main user's objects come from one GET of its objects list. Any other user's objects
 * come from its actions list, followed by one GET per referenced object. The neededObjectsToLoad
 * counter and each object's IsLoaded let the IsLoaded property detect when the per-object path has
 * finished. Every add and clear goes through AddNewObject and ClearObjects, which subclasses
 * override.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class FacebookCustomObjectCollection : List<FacebookCustomObject>
{
	/// <summary>
	/// Caches a true result of the IsLoaded getter; a new request resets it to false.
	/// </summary>
	private bool isLoaded;
	private FacebookUser user;
	/// <summary>
	/// Number of objects that must be present before IsLoaded can turn true: 1 while a request is
	/// pending, then the number of actions.
	/// </summary>
	private int neededObjectsToLoad;
	
	public FacebookCustomObjectCollection(FacebookUser user)
	{
		this.user = user;
	}
	
	
	/// <summary>
	/// Example: 3 actions set the target to 3. After two object callbacks, Count 2 &lt; 3 gives
	/// false; after the third, every object came from Deserialize, so true is cached. Zero actions
	/// give a target of 0 and true at once.
	/// </summary>
	public bool IsLoaded
	{
		get 
		{
			if (isLoaded) return true;
			if (Count < neededObjectsToLoad) return false;
			
			foreach(var obj in this)
			{
				if (!obj.IsLoaded) return false;
			}
			isLoaded = true;
			return true;
		}
		private set { isLoaded = value; }
	}
	
	
	/// <summary>
	/// The object joins the list before its post completes and stays unloaded, since only
	/// Deserialize sets IsLoaded.
	/// </summary>
	public virtual void PostNewObject(string key, string value)
	{
		FacebookCustomObject newObject = new FacebookCustomObject();
		newObject.Key = key;
		newObject.Value = value;
		newObject.PostObjectUsingCustomAction();
		AddNewObject(newObject);
	}
	
	public void RequestObjects()
	{
		if (user.IsMainUser)
		{
			RequestUserObjectsSimple();
		}
		else
		{
			RequestUserObjectsUsingActions();
		}
	}
	
	
	/// <summary>
	/// The list is cleared at once, without waiting for the delete callbacks; unposted objects only
	/// log a warning.
	/// </summary>
	public void DeleteAllObjects()
	{
		foreach (FacebookCustomObject obj in this)
		{
			obj.DeleteObject();
		}
		
		ClearObjects();
	}
	
	
	protected virtual void AddNewObject(FacebookCustomObject newObject)
	{
		this.Add(newObject);
	}
	
	protected virtual void ClearObjects()
	{
		this.Clear();
	}
	
	
	/// <summary>
	/// Lowers the target when a subclass drops a loaded object, so IsLoaded can still reach true.
	/// </summary>
	protected void IgnoredAnObjectWhileLoading()
	{
		neededObjectsToLoad--;
	}
	
	
	private void RequestUserObjectsSimple()
	{
		IsLoaded = false;
		// A target of 1 keeps IsLoaded false until DeserializeObjects sets the flag directly.
		neededObjectsToLoad = 1;
	
		string type = FacebookManager.Instance.AppNamespace + ":" + FacebookManager.Instance.CustomTypeName;
		string request = user.Id + "/objects/" + type + "?fields=id,data";
		
		FB.API(request, HttpMethod.GET, GetObjectsCallback);
	}
	
	private void RequestUserObjectsUsingActions()
	{
		IsLoaded = false;
		neededObjectsToLoad = 1;
		
		string type = FacebookManager.Instance.AppNamespace + ":" + FacebookManager.Instance.CustomActionName;
		string request = user.Id + "/" + type + "?fields=data";
		
		FB.API(request, HttpMethod.GET, GetActionsCallback);
	}
	
	
	private void GetObjectsCallback(FBResult result)
	{
		if (HasErrors(result)) return;

		DeserializeObjects(result.Text);
	}
	
	private void GetActionsCallback(FBResult result)
	{
		if (HasErrors(result)) return;
		
		DeserializeActions(result.Text);
	}
	
	
	private void DeserializeObjects(string response)
	{
		Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		List<object> data = dict["data"] as List<object>;
		
		// Clearing first makes a repeated request replace the contents instead of appending to
		// them.
		ClearObjects();
		
		foreach (Dictionary<string, object> result in data)
		{
			FacebookCustomObject obj = FacebookCustomObject.Deserialize(result);
			AddNewObject(obj);
		}
		
		IsLoaded = true;
	}
	
	private void DeserializeActions(string response)
	{
		Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		List<object> data = dict["data"] as List<object>;
		
		ClearObjects();
		// Set before the per-object requests go out, so IsLoaded waits for one object per action.
		neededObjectsToLoad = data.Count;
		
		foreach (Dictionary<string, object> result in data)
		{
			Dictionary<string, object> dataResult = result["data"] as Dictionary<string, object>;
			Dictionary<string, object> resultObject = dataResult[FacebookManager.Instance.CustomTypeName] as Dictionary<string, object>;
			string objectId = resultObject["id"].ToString();
			
			// Each response adds one object in SingleObjectPropertiesCallback. A failed response
			// is dropped by HasErrors and never counted, so IsLoaded stays false.
			FB.API(objectId + "?fields=data,id", HttpMethod.GET, SingleObjectPropertiesCallback);
		}
	}
	
	
	private void SingleObjectPropertiesCallback(FBResult result)
	{
		if (HasErrors(result)) return;
		
		Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
		FacebookCustomObject obj = FacebookCustomObject.Deserialize(dict);
		AddNewObject(obj);
	}
	
	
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
