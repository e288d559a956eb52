/*
 * Tunes score thresholds by dragging stars along a bar BAR_WIDTH local units wide, whose right end
 * stands for the static SCORE. Each frame, pressed stars follow the pointer and are then clamped
 * between 0 and MIN_STARS_OFFSET short of their next star, and the second star is kept that far
 * right of the first. The buttons step SCORE and never take it below MIN_SCORE.
 */
using UnityEngine;

public class StarsTuner : MonoBehaviour {

	public TunedStar[] stars;
	public static int SCORE = 1000;
	public const int BAR_WIDTH = 252;
	public const int MIN_SCORE = 100;
	public const int MIN_STARS_OFFSET = 70;
	 
	void Start () {
	
	}
	

	void Update () {
	 

		ProcessStarsTune ();
		
	}

	#region common staff

	private void ProcessStarsTune(){
		for (int i = 0; i < stars.Length; i++) {
			
			if (stars [i].isDown) {
				stars [i].UpdatePosition (Camera.main.ScreenToWorldPoint (Input.mousePosition));
			}
			// process left block
			if (stars [i].isDown) {
				if (stars [i].transform.localPosition.x < 0) {
					stars [i].Block (TunedStar.BlockType.LEFT, 0);
				} 
			}

			// process right block
			if (stars [i].isDown) {
				if (stars [i].transform.localPosition.x >= stars [i].nextStar.transform.localPosition.x - MIN_STARS_OFFSET) {
					stars [i].Block (TunedStar.BlockType.RIGHT, stars[i].nextStar.transform.localPosition.x - MIN_STARS_OFFSET);
				}
			}


			// last star loop block
			if (stars [1].transform.localPosition.x <= stars [0].transform.localPosition.x + MIN_STARS_OFFSET) {
				stars [1].Block (TunedStar.BlockType.LEFT, stars [0].transform.localPosition.x + MIN_STARS_OFFSET);
			}
		}

		
	}

	public void Minus100(){
		if (SCORE - MIN_SCORE >= MIN_SCORE) {
			SCORE -= MIN_SCORE;
		}
	}
	public void Minus10(){
		if (SCORE - 10 >= MIN_SCORE) {
			SCORE -= 10;
		}
	}
	public void Plus100(){
		SCORE += MIN_SCORE;
	}
	public void Plus10(){
		SCORE+=10;
	}

	public void Init(int[] scores){
		// SCORE becomes the last score, so that star lands at the end of the bar: scores 100, 500
		// and 1000 put the stars at x 25.2, 126 and 252.
		SCORE = scores[scores.Length-1];
		for (int i = 0; i < stars.Length; i++) {
			stars[i].UpdatePositionByValue(scores[i]);
		}
	}

	#endregion
}
