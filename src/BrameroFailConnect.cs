/*
 * Shows a single connection-failure popup. Init instantiates the prefab only while thisGo is null,
 * enables the blocking collider in the main menu or progress scene, and sets FailConnectOn.
 * OnDestroy undoes both, and Close triggers it by destroying the popup.
 */
using UnityEngine;
using Facebook;
public class BrameroFailConnect : MonoBehaviour 
{
	static GameObject thisGo;

	public static void Init ()
	{
		if(thisGo == null)
		{
			if(Application.loadedLevelName == "BrameroMainMenu")
			{
				BrameroMainMenu.myThis.BlackCollider.SetActive(true);
			}
			else
			if(Application.loadedLevelName == "BrameroProgress")
			{
				BrameroProgress.myThis.BlackCollider.SetActive(true);
			}

			StaticMethods.FailConnectOn = true; 
			// thisGo holds the instance, so later calls to Init do nothing until it is destroyed,
			// because Unity's null check treats a destroyed object as null.
			thisGo = (GameObject)Instantiate(StaticMethods.myThis.goFailConnect, new Vector3(1000,15.5f, -20), Quaternion.identity);
		}
	}

	void Close ()
	{
		Destroy(thisGo);
	}
	void OnDestroy()
	{
		if(Application.loadedLevelName == "BrameroMainMenu")
		{

			BrameroMainMenu.myThis.BlackCollider.SetActive(false);
		}
		
		if(Application.loadedLevelName == "BrameroProgress")
		{
			BrameroProgress.myThis.BlackCollider.SetActive(false);
		}

		StaticMethods.FailConnectOn = false;
	}
}
