/*
 * Start publishes the instance and forwards each posting result from AndroidTwitterManager to
 * BrameroProgress.OnTwitterPostCompleted. Post picks its text from LangXML according to
 * BrameroProgress.NumRequest and posts only when already authenticated; otherwise it starts
 * authentication and the text is not sent. The two DirectRequestService handlers only print.
 */
using System;
using UnityEngine;
using U3DXT.iOS.Social;
using U3DXT.iOS.Native;

/// <summary>
/// Posts the player's progress to Twitter through the Android manager and reports the result to
/// BrameroProgress.
/// </summary>
public class social : MonoBehaviour
{
    public static social instance;
    Twitter _twitter;

    // Use this for initialization
    void Start()
    {
        instance = this;
        // The lambda wraps the bool result in PostCompletedEventArgs and passes this component as
        // the sender.
        AndroidTwitterManager.instance.OnPostingComplete += completed => OnPostCompleted(this, new PostCompletedEventArgs { completed = completed });
    }
	
	static void OnPostCompleted( object sender, PostCompletedEventArgs e )
	{
		print( "Post completed: " + e.completed );
        BrameroProgress.myThis.OnTwitterPostCompleted(e.completed); 
	}

    public void Post()
    {
        string txt = string.Empty;
        if (BrameroProgress.NumRequest == 1)
        {
            txt = LangXML.GetText(149) + " " +  LangXML.GetText(150);
        }
        else
        {
            // The count excludes one level, so with 5 opened levels the message shows 4.
            txt = LangXML.GetText(151) + (ProgressPreferences.instance.GetOpenedLevelsCount() - 1) + LangXML.GetText(152) + " " + LangXML.GetText(153);
        }

        Debug.LogError("TwiterPost ");

        if (AndroidTwitterManager.instance.IsAuthed)
        {
            AndroidTwitterManager.instance.Post(txt);
        }
        else
        {
            AndroidTwitterManager.instance.AuthificateUser();
        }
    }
	
    static void OnDirectServiceInit( object sender, EventArgs e )
    {
        print( "twitter init" );
    }
	
	
	
    static void OnDirectServiceInitFailed( object sender, U3DXT.Core.U3DXTErrorEventArgs e )
    {
        DirectRequestService service = sender as DirectRequestService;
        print( "Direct service init failed: \n\tType: " + service.accountType.accountTypeDescription + "\n\tError: " + e.description );
    }

}
