/*
 * One shop row; each of its three button handlers parses the row number from the object's name and
 * sends it, with its own button number, to BrameroShop.PressButton.
 */
using UnityEngine;

public class BrameroShopLine : MonoBehaviour {
	
	public int MyIndex;
	
	public tk2dTextMesh tmName, tmOpisanie, tmCount;
	
	public int NumLine;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public tk2dSprite sprIco; 
	
	void PrBtn1()
	{
		BrameroShop.PressButton(System.Convert.ToInt16(name), 1);
	}
	
	void PrBtn2()
	{
		BrameroShop.PressButton(System.Convert.ToInt16(name), 2);
	}
	
	void PrBtn3()
	{
		BrameroShop.PressButton(System.Convert.ToInt16(name), 3);
	}
}
