using System.Collections.Generic;

/// <summary>
/// Friend list that filters app users on first access.
/// </summary>
public class FacebookUserCollection : List<FacebookUser>
{
	private bool gotAppUsers;
	private List<FacebookUser> appUsers = new List<FacebookUser>();
	
	/// <summary>
	/// Gets collection of app users that the user has.
	/// </summary>
	/// <value>The app users.</value>
	public List<FacebookUser> AppUsers
	{
		get 
		{
			UpdateAppUsers();
			
			return appUsers;
		}
	}
	
	/// <summary>
	/// Gets all app users that the user has connected with the app in Facebook.
	/// </summary>
	private void UpdateAppUsers()
	{
		// The filtered list is built once; friends added or changed afterwards are not reflected.
		if(gotAppUsers)
			return;
		
		// An empty list is not marked done, so a later call can still fill it.
		if(Count == 0)
			return;

		for (int i = 0; i < Count; i++) 
		{
			
			if(this[i].Installed)
			{
				appUsers.Add(this[i]);
			}
		}
		
		gotAppUsers = true;
	}
}
