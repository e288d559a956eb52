using System;

/// <summary>
/// Facebook user custom properties. For passing extra information to objects since Facebook doesn't support any custom user info
/// except for finding related friends via Scores
/// </summary>
public class FacebookUserCustomProperties
{
	/// <summary>
	/// Gets a value indicating whether this instance is loaded.
	/// </summary>
	/// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
	public bool IsLoaded 
	{
		get { return Objects.IsLoaded; }
	}

	/// <summary>
	/// Gets the objects related to this user as collection.
	/// </summary>
	/// <value>The objects.</value>
	public FacebookCustomObjectUniqueCollection Objects 
	{
		get; private set;
	}
	
	private FacebookUser user;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="FacebookUserCustomProperties"/> class.
	/// </summary>
	/// <param name="user">User.</param>
	public FacebookUserCustomProperties(FacebookUser user)
	{
		this.user = user;
		
		Objects = new FacebookCustomObjectUniqueCollection(user);
	}
	
	/// <summary>
	/// Requests the properties.
	/// </summary>
	public void RequestProperties()
	{
		//If we aren't logged in to the application, we can't request data on our properties
		//if we are logged in as a different user, we can't request data on our properties
		//run when installed
		if(!user.IsMainUser && !user.Installed)
			return;
		
		Objects.RequestObjects();
	}

	/// <summary>
	/// Clears all progress.
	/// </summary>
	public void ClearAllProgress()
	{
		Objects.DeleteAllObjects();
	}
	
	public void SetData(BrameroFacebook.Level _Level)
	{
		// Keys are the enum name plus the level number, such as Score plus 12; GetData(int) reads
		// the same form.
		Objects.PostNewObject((eFacebookKeys.Score).ToString() + _Level.NumLevel, _Level.Score.ToString());         
		Objects.PostNewObject((eFacebookKeys.Star).ToString() + _Level.NumLevel,  _Level.Stars.ToString());         
	}
	
	public void SetData(int _key, string _value)
	{
		// Score and Star are refused here because their keys need a level suffix; other keys are
		// stored under their numeric value.
		if(_key != (int)eFacebookKeys.Score && _key != (int)eFacebookKeys.Star)
		{
			Objects.PostNewObject(_key.ToString(), _value);   
		}
		else
		{
			FbDebug.Warn(((eFacebookKeys)_key).ToString() + " not saved.Use SetData(BrameroFacebook.Level _Level)");
		}
	}
	
	public BrameroFacebook.Level GetData(int _NumLevel)
	{
		return new BrameroFacebook.Level(_NumLevel, GetIntValue((eFacebookKeys.Score).ToString() + _NumLevel), GetIntValue((eFacebookKeys.Star).ToString() + _NumLevel));
	}
	
	public int GetData(eFacebookKeys _key)
	{
		if(_key != eFacebookKeys.Score && _key != eFacebookKeys.Star)
		{
			return GetIntValue(((int)_key).ToString());
		}
		else
		{
			// Score and Star return -1, the same value as a missing or unparsable entry.
			return -1;
		}
	}
	
	private int GetIntValue(string key)
	{
		FacebookCustomObject fbco;
		if(Objects.ObjectDictionary.TryGetValue(key, out fbco))
		{
			int val = 0;
			if(Int32.TryParse(fbco.Value, out val))
			{
				return val;
			}
			else
			{
				FbDebug.Warn("Invalid value for " + key + ": " + fbco.Value);
				return -1;
			}
		}
		else
		{
			FbDebug.Warn("Couldn't find key: " + key);
			// -1 marks a missing key, so a stored -1 cannot be told apart from an absent one.
			return -1;
		}
	}
}
