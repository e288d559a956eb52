// Stand-in for the GameAnalytics plug-in (GA.API.Design), written for this project's host; not the plug-in's code.
public static class GA
{
	public static readonly GA_API API = new GA_API();

	public class GA_API
	{
		public readonly GA_Design Design = new GA_Design();
	}

	public class GA_Design
	{
		public void NewEvent(string eventName, float value) { }
	}
}
