using UnityEngine;
using Facebook;
using Facebook.MiniJSON;

class FacebookUtils 
{
	public static bool CheckForErrors(FBResult result)
	{
		if(result.Error != null)
		{
			FbDebug.Warn(result.Error);
			return true;
		}
		
		//sometimes, requests don't return Error in its properties, but instead as a Text
		if(result.Text != null && result.Text.Contains("error"))
		{
			FbDebug.Warn(result.Text);
			return true;
		}
		
		return false;
	}
}
