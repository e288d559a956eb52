/*
 * Lock marker on the map whose GameObject name is a level number; every tenth level gets the big
 * lock sprite.
 */
using UnityEngine;

public class BrameroLock : MonoBehaviour 
{
	public tk2dSprite	mySprite;
	public tk2dSprite[]	arStars		= new tk2dSprite[3];
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void SetStars(int _count)
	{
		// The name must parse as an integer or Convert throws; e.g. name 20 gives the big lock, 21
		// the small one.
		if (System.Convert.ToInt32(this.name)%10 != 0)
		{
			mySprite.SetSprite("lock-small-active");
		}
		else
		{
			mySprite.SetSprite("lock-big-active");
		}
		
		// All stars are shown, but only the first _count get the active sprite; the rest keep
		// their current sprite.
		for (int i = 0; i < arStars.Length; i++) 
		{
			arStars[i].gameObject.SetActive(true);
			if(i < _count)
			{
				arStars[i].SetSprite("star_active");
			}
		}
	}
	
	public void UnLock()
	{
		if (System.Convert.ToInt32(this.name)%10 != 0)
		{
			mySprite.SetSprite("lock-small-ready");
		}
		else
		{
			mySprite.SetSprite("lock-big-ready");
		}
	}
}
