using UnityEngine;

public class ProgressBar : MonoBehaviour {
	
	private tk2dClippedSprite clippedSprite;
	
	// Use this for initialization
	void Awake () {
		clippedSprite = gameObject.GetComponent<tk2dClippedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The value is clamped to 0..1. The clip rect is shifted left, so 0.25 gives x = -0.75 and
	/// shows a quarter of the sprite.
	/// </summary>
	public void SetProgress (float percent)
	{
		if (percent > 1)
		{
			percent = 1;
		}
		else if (percent < 0)
		{
			percent = 0;
		}
		
		clippedSprite.ClipRect = new Rect((-1 + percent),0,1,1);
	}
}
