// Stand-in for the Chartboost ads plug-in (Chartboost.CBBinding), written for this project's host; not the plug-in's code.
using System.Collections.Generic;

namespace Chartboost
{
	public static class CBBinding
	{
		public static readonly List<string> Interstitials = new List<string>();

		public static void showInterstitial(string location) => Interstitials.Add(location);
	}
}
