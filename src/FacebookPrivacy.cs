/// <summary>
/// Three audience levels named Self, Friends and Everyone, numbered 0 to 2.
/// </summary>
public enum FacebookPrivacy
{
	Self,
	Friends,
	Everyone
}
