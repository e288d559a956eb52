using UnityEngine;

public class BrameroNoChip : MonoBehaviour 
{
	/// <summary>
	/// Forwards the help request to BrameroFacebook.
	/// </summary>
	void PressHelpFriend()
	{
		BrameroFacebook.PressHelpFriend();
	}
	
	void PressBuyChip()
	{
		// Requires that BrameroMoreChip has already run its Start.
		BrameroMoreChip.myThis.Init();
	}
}
