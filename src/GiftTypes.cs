/// <summary>
/// Kinds of gift; Life is the only one, so also the default.
/// </summary>
public enum GiftTypes
{
	Life
}
