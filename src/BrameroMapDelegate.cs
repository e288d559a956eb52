/*
 * Button handler that loads the scene at build index 3.
 */
using UnityEngine;

public class BrameroMapDelegate : MonoBehaviour 
{

	void PresProgress()
	{
		Application.LoadLevel(3);
	}
}
