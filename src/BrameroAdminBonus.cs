/*
 * Bonus popup: Init opens it through BrameroScale and turns on the main menu's BlackCollider;
 * PressBtn adds one ColorBonus and calls Close, which hands Sleep to BrameroScale.Init as a
 * delegate, and Sleep turns the collider off and destroys this object.
 */
using UnityEngine;

public class BrameroAdminBonus : MonoBehaviour
{
	private BrameroScale scrScale;
	public BrameroScale ScrScale1
	{
		get
		{
			if (scrScale == null)
			{
				scrScale = gameObject.GetComponent<BrameroScale>();	
			}
			return scrScale;
		}
	}

	private void PressBtn()
	{
		BonusDataController.IncValue(BonusDataController.Bonuses.ColorBonus, 1);
		Close();
	}

	public void Init()
	{
		ScrScale1.Init(true, null, 0.1f,StaticMethods.myThis.tBrameroBlack);
		BrameroMainMenu.myThis.BlackCollider.SetActive(true);
	}

	private void Close()
	{
		ScrScale1.Init(false, Sleep, -2, StaticMethods.myThis.tBrameroBlack);
	}

	private void Sleep()
	{
		BrameroMainMenu.myThis.BlackCollider.SetActive(false);
		Destroy(gameObject);
	}
}
