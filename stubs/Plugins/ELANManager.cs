// Stand-in for the ELAN local notifications plug-in (ELANManager), written for this project's host; not the plug-in's code.
using System.Collections.Generic;

public static class ELANManager
{
	public static readonly List<(string title, string message, long delay)> Scheduled = new List<(string, string, long)>();
	public static int Cancels;

	public static void SendNotification(string title, string message, long delay) => Scheduled.Add((title, message, delay));

	public static void CancelAllNotifications()
	{
		Scheduled.Clear();
		Cancels++;
	}
}
