/// <summary>
/// Formats seconds as minutes:seconds, padding each part below 10 with a zero, e.g. 125 becomes
/// 02:05.
/// </summary>
public class UIUtils
{
	public UIUtils ()
	{
	}
	
	public static string FormatTime (int seconds)
	{
		int minutes = seconds / 60;
		int displaySeconds = seconds % 60;
		string minutesPrefix = minutes > 9 ? minutes.ToString() : "0" + minutes.ToString();
		string secondsPrefix = displaySeconds > 9 ? displaySeconds.ToString() : "0" + displaySeconds.ToString();
		return minutesPrefix + ":" + secondsPrefix;
	}
}
