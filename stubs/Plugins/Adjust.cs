// Stand-in for the Adjust attribution plug-in (Adjust), written for this project's host; not the plug-in's code.
using System.Collections.Generic;

public static class Adjust
{
	public static void trackEvent(string eventToken, Dictionary<string, string> parameters = null) { }
}
