// Stand-in for the U3DXT iOS plug-in's social and core types (Twitter, DirectRequestService, PostCompletedEventArgs, U3DXTErrorEventArgs), written for this project's host; not the plug-in's code.
using System;

namespace U3DXT.Core
{
	public class U3DXTErrorEventArgs : EventArgs
	{
		public string description = "";
	}
}

namespace U3DXT.iOS.Native
{
	public class ACAccountType
	{
		public string accountTypeDescription = "Twitter";
	}
}

namespace U3DXT.iOS.Social
{
	public class PostCompletedEventArgs : EventArgs
	{
		public bool completed;
	}

	public class DirectRequestService
	{
		public U3DXT.iOS.Native.ACAccountType accountType = new U3DXT.iOS.Native.ACAccountType();
	}

	public class Twitter { }
}
