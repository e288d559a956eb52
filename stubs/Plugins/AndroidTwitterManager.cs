// Stand-in for the Android native plug-in's Twitter manager (AndroidTwitterManager), written for this project's host; not the plug-in's code.
using System;
using System.Collections.Generic;

public class AndroidTwitterManager
{
	public static readonly AndroidTwitterManager instance = new AndroidTwitterManager();
	public bool IsAuthed;
	public readonly List<string> Posts = new List<string>();
	public event Action<bool> OnPostingComplete;

	public void AuthificateUser()
	{
		IsAuthed = true;
	}

	public void Post(string text)
	{
		Posts.Add(text);
		OnPostingComplete?.Invoke(true);
	}
}
