/*
 * Builds a scrollable shop list of 25 rows at Start: row 0 comes from a separate first-row prefab
 * and rows 1 to 24 from the regular one, each filled with placeholder text and parented under
 * tLines. Every row is then appended to the end of the scroll area's layout container. Row buttons
 * report back through PressButton, which only logs the row and button numbers.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrameroShop : MonoBehaviour {
	
	
	/// <summary>
	/// Static; SetParameters empties it before adding the 25 rows of this shop.
	/// </summary>
	public static List<BrameroShopLine> lstLines=new List<BrameroShopLine>();
	
	
	public tk2dUIScrollableArea scrScrollableArea;
	public BrameroShopLine scrLine, scrFirstLine;
	public Transform tLines;
	
	// Use this for initialization
	void Start () {
		SetParameters();
	}
	
	void SetParameters()
	{
		Vector3 v3OldScale = new Vector3(0.55f, 0.55f, 0.55f);
		lstLines.Clear();
		for(int i=0; i<25; i++)
		{
			BrameroShopLine _scrBrameroShopLine = null;
			if(i!=0)
			{
				 _scrBrameroShopLine = (BrameroShopLine)Instantiate(scrLine);
				_scrBrameroShopLine.tmCount.text = i.ToString();
			}
			else
			{
				_scrBrameroShopLine = (BrameroShopLine)Instantiate(scrFirstLine);
				// Row 0 shows "x0" while the other rows show just their index.
				_scrBrameroShopLine.tmCount.text="x"+i.ToString();
			}
			
			lstLines.Add(_scrBrameroShopLine);
			
			_scrBrameroShopLine.tmName.text="Name "+i;
			_scrBrameroShopLine.tmOpisanie.text="bla bla bla "+i;
			
			_scrBrameroShopLine.MyIndex=i;
			// The row's name is its index because BrameroShopLine parses its own name back into a
			// line number.
			_scrBrameroShopLine.name = i.ToString();
			
			_scrBrameroShopLine.transform.parent=tLines;
		}
		
		Debug.Log("SetParameters");
		
		for(int i=0; i<lstLines.Count; i++)
		{
			tk2dUILayout _scrUILayout = lstLines[i].GetComponent<tk2dUILayout>();
			// Each row is at 0.55 scale only while it is added to the layout, and is set back to 1
			// right after.
			_scrUILayout.transform.localScale = v3OldScale;
			scrScrollableArea.ContentLayoutContainer.AddLayoutAtIndex(_scrUILayout, tk2dUILayoutItem.FixedSizeLayoutItem(), scrScrollableArea.ContentLayoutContainer.ItemCount);
			_scrUILayout.transform.localScale = Vector3.one;
		}
	}
	
	public static void PressButton(int _numLine, int _numButton)
	{
		Debug.Log("_numLine "+_numLine+" _numButton "+_numButton);
	}
	
	void Close()
	{
		Debug.Log("Press Close");
	}
}
