/// <summary>
/// Three outcomes of a feed post: Successful, Failed or Cancelled.
/// </summary>
public enum FacebookFeedResults
{
	Successful,
	Failed,
	Cancelled
}
