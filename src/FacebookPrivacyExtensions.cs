/// <summary>
/// Maps each FacebookPrivacy value to the privacy string the custom-action post sends, throwing for
/// any value other than Self, Friends or Everyone.
/// </summary>
public static class FacebookPrivacyExtensions
{
	private const string PrivacySelf = "SELF";
	private const string PrivacyFriends = "ALL_FRIENDS";
	private const string PrivacyEveryone = "EVERYONE";
		
	
	public static string GetString(this FacebookPrivacy privacy)
	{
		switch(privacy)
		{
		case FacebookPrivacy.Self:
			return PrivacySelf;
		case FacebookPrivacy.Friends:
			return PrivacyFriends;
		case FacebookPrivacy.Everyone:
			return PrivacyEveryone;
		default:
			throw new System.Exception("Invalid privacy: " + privacy);
		}
	}
}
