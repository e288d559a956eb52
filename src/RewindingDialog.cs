/*
 * Clicking the object skips NarrativeAnim forward to its next mark.
 */
using UnityEngine;

public class RewindingDialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnMouseDown()
	{
		print("rewind");
		// A time below 1 becomes exactly 1, and the next test needs more than 1, so that click
		// stops there; a time exactly on a mark or past 15 is left unchanged.
		if(animation["NarrativeAnim"].time<1)
			animation["NarrativeAnim"].time=1;
		
		if(animation["NarrativeAnim"].time>1 && animation["NarrativeAnim"].time<5)
			animation["NarrativeAnim"].time=5;
		
		else if(animation["NarrativeAnim"].time>5 && animation["NarrativeAnim"].time<10)
			animation["NarrativeAnim"].time=10;
		
		else if(animation["NarrativeAnim"].time>10 && animation["NarrativeAnim"].time<15)
			animation["NarrativeAnim"].time=15;
	}
}
