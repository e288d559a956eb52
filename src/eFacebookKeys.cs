public enum eFacebookKeys
{
	/// <summary>
	/// By declaration order Score is 0, Star 1 and CountLevelComplete 2.
	/// </summary>
	Score,
	Star,
	CountLevelComplete
}
