/*
 * Friends popup reached through the static myThis: Start registers the instance and hides it, and
 * Init points every button at the second camera, raises the shared isOpenMenu flag, activates the
 * object and opens it through BrameroScale. Close hands Sleep to BrameroScale.Init, and Sleep
 * clears the flag and deactivates the object.
 */
using UnityEngine;

public class BrameroAskFriends : MonoBehaviour
{
	public static BrameroAskFriends myThis;
	#region Вьюшка
	public tk2dButton[] arMyButtons;
	private BrameroScale ScrScale;
	#endregion
	#region Базовые
	private void SetCameraToButtons()
	{
		for (int i = 0; i < arMyButtons.Length; i++)
		{
			arMyButtons[i].viewCamera = StaticMethods.myThis.SecondCamera;
		}
	}

	void Start()
	{
		myThis = this;
		Sleep();
	}

	#endregion

	#region Чужие
	public BrameroScale ScrScale1
	{
		get
		{
			if (ScrScale == null)
			{
				// Unlike a lookup, this adds a fresh BrameroScale on first access, so the object
				// needs none in advance.
				ScrScale = gameObject.AddComponent<BrameroScale>();
			}
			return ScrScale;
		}
	}
	#endregion
	#region Методы

	public void Init()
	{
		SetCameraToButtons();
		StaticMethods.isOpenMenu = true;
		gameObject.SetActive(true);
		ScrScale1.Init(true, null, 2, StaticMethods.myThis.tBrameroBlack);
	}

	void Update()
	{

	}

	private void Close()
	{
		ScrScale1.Init(false, Sleep, 0, StaticMethods.myThis.tBrameroBlack);
	}

	private void Sleep()
	{
		StaticMethods.isOpenMenu = false;
		gameObject.SetActive(false);
	}

	private void PressHelpFriend()
	{
		BrameroFacebook.PressHelpFriend();
		Debug.Log("PressHelpFriend");
	}

	private void PressBuyChip()
	{
		Debug.Log("PressBuyChip");
	}

	#endregion
}
