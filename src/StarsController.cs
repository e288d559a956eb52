/*
 * Drives a row of star sprites taken from this object's children: Awake collects them and shows
 * all as inactive, SetStars lights the first count, and UpdateStarsPositions spaces them by
 * progress thresholds.
 */
using UnityEngine;

public class StarsController : MonoBehaviour
{	

	public const string STAR_OFF_NAME = "star_inactive";
	public const string STAR_ON_NAME = "star_active";

	
	public const float WIDTH = 110.0f;

	private tk2dSprite[] stars;
	public int starsCount = 3;
	
	private void Awake ()
	{
		 
		// The array holds starsCount sprites, so InitStars expects at most that many sprite
		// children.
		stars = new tk2dSprite[starsCount];
		InitStars();
		ResetAllStars();
		
	}



	

	public void UpdateStarsPositions (int[] progresses)
	{
		float startPosX = -55.0f;
		// Each threshold over the third maps into the 110-wide span starting at -55; e.g. 500 of
		// 1000 puts the first star at 0, and the third star always sits at 55.
		float starsRealXPos1 = startPosX + ((float)progresses[0]/(float)progresses[2]) * WIDTH;
		float starsRealXPos2 = startPosX + ((float)progresses[1]/(float)progresses[2]) * WIDTH;
		stars[0].transform.localPosition = new Vector3(starsRealXPos1, stars[0].transform.localPosition.y, stars[0].transform.localPosition.z);
		stars[1].transform.localPosition = new Vector3(starsRealXPos2, stars[1].transform.localPosition.y, stars[1].transform.localPosition.z);
		stars[2].transform.localPosition = new Vector3(startPosX + WIDTH, stars[2].transform.localPosition.y, stars[2].transform.localPosition.z);
		
	}
	private void InitStars ()
	{
		int starCounter = 0;
		// Children without a tk2dSprite are skipped, and the order follows the hierarchy.
		foreach (Transform starTransform in transform)
		{
			tk2dSprite star = starTransform.GetComponent<tk2dSprite>();
			if (star != null)
			{
				stars[starCounter] = star;
				starCounter++;
			}
		}
	}
	
	public void SetStars (int count)
	{
		for (int i = 0; i < starsCount; i++)
		{
			if (i < count)
			{
				SetStarActive(stars[i]);
			}
			else
			{
				SetStarInactive(stars[i]);
			}
		}
	}
	
	public void ResetAllStars ()
	{
		SetStars(0);
	}
	
	private static void SetStarActive (tk2dSprite star)
	{
		star.SetSprite(STAR_ON_NAME);
	}
	
	private static void SetStarInactive (tk2dSprite star)
	{
		star.SetSprite(STAR_OFF_NAME);
	}
}
