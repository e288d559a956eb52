/// <summary>
/// Five Facebook connection states, from Uninitialized through LoggingIn to LoggedIn, or Cancelled.
/// </summary>
public enum FacebookStates
{
	Uninitialized,
	Initialized,
	LoggingIn,
	LoggedIn,
	Cancelled
}
