/*
 * Keeps at most one custom object per Key by pairing the inherited list with ObjectDictionary.
 * Posting a known key updates the existing object instead of creating a new one. Any object whose
 * Key is empty or already present is deleted on the server and taken off the count that IsLoaded
 * waits for.
 */
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

public class FacebookCustomObjectUniqueCollection : FacebookCustomObjectCollection 
{
	public FacebookCustomObjectUniqueCollection(FacebookUser user)
		:base(user)
	{
		ObjectDictionary = new Dictionary<string, FacebookCustomObject>();
	}
	
	public Dictionary<string, FacebookCustomObject> ObjectDictionary
	{
		get;
		private set;
	}
	
	
	public override void PostNewObject(string key, string value)
	{
		FacebookCustomObject sameKeyObject;
		bool containsKey = ObjectDictionary.TryGetValue(key, out sameKeyObject);
		
		if (containsKey)
		{
			sameKeyObject.Value = value;
			sameKeyObject.UpdateObject();
		}
		else
		{
			base.PostNewObject(key, value);
		}
	}
	
	
	protected override void AddNewObject(FacebookCustomObject newObject)
	{
		FacebookCustomObject sameKeyObject;
		
		if (string.IsNullOrEmpty(newObject.Key) || ObjectDictionary.TryGetValue(newObject.Key, out sameKeyObject)) // two objects have the same key!s
		{
			newObject.DeleteObject();
			IgnoredAnObjectWhileLoading();
		}
		else
		{
			base.AddNewObject(newObject);
			ObjectDictionary[newObject.Key] = newObject;
		}
	}
	
	
	/// <summary>
	/// Both containers are cleared together, so the dictionary and list stay in step.
	/// </summary>
	protected override void ClearObjects()
	{
		ObjectDictionary.Clear();
		base.ClearObjects();
	}
}
