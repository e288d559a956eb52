/*
 * Shows a modal overlay while progress is loaded from Facebook. Awake stores the instance and
 * hides it, so Awake must run before any static call. Init scales the button in and enables the
 * current scene's black collider. It is guarded by StaticMethods.LoadDataFromFacebook, so repeated
 * calls do nothing. Sleep scales it out, and its callback SleepCb loads the levels, clears the
 * flag, disables the collider and hides the object.
 */
using UnityEngine;

public class BrameroFBConnectBtn : MonoBehaviour
{
    public static BrameroFBConnectBtn myThis;

    
    public BrameroScale scrScale;

    void Awake()
    {
        myThis = this;
        myThis.gameObject.SetActive(false);
    }

    public static void Init()
    {
        if (!StaticMethods.LoadDataFromFacebook)
        {
            StaticMethods.LoadDataFromFacebook = true;
            myThis.gameObject.SetActive(true);
            myThis.scrScale.Init(true, null, 1.0f, StaticMethods.myThis.tBrameroBlack);
            if (Application.loadedLevelName == "BrameroMainMenu")
            {
                BrameroMainMenu.myThis.BlackCollider.SetActive(true);
            }
            else
            {
                if (Application.loadedLevelName == "BrameroProgress")
                {
                    BrameroProgress.myThis.BlackCollider.SetActive(true);
                }
            }
        }
    }

    public static void Sleep()
    {
        myThis.scrScale.Init(false, myThis.SleepCb, 0, StaticMethods.myThis.tBrameroBlack);
    }

    public void SleepCb()
    {
        BrameroFacebook.LoadLevels();
        StaticMethods.LoadDataFromFacebook = false;
        if (Application.loadedLevelName == "BrameroMainMenu")
        {
            BrameroMainMenu.myThis.BlackCollider.SetActive(false);
        }
        else
        {
            if (Application.loadedLevelName == "BrameroProgress")
            {
                BrameroProgress.myThis.BlackCollider.SetActive(false);
            }
        }
        myThis.gameObject.SetActive(false);
    }
}
