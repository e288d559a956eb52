/*
 * At start, sizes the visible area of the Scrollbar object's scrollable area from the camera's
 * target resolution and shares the derived sizes through static fields.
 */
using UnityEngine;

public class ScrollbarController : MonoBehaviour
{
	public const float DEFAULT_ASPECT_RATIO = 1080.0f/1920.0f;
	public const int DEFAULT_HEIGHT = 1920;
	
	public tk2dCamera camera;
	
	public static float currentWidth;
	public static float currentHeight;
	public static float currentAspectRatio;

	public static float calculatedHeight;

	void Start ()
	{
		currentWidth = camera.TargetResolution.x;
		currentHeight = camera.TargetResolution.y;
		currentAspectRatio = currentWidth / currentHeight;
		// Example: 1080x1920 gives 1920, while 1080x2160 gives 1920*(0.5625/0.5) = 2160.
		calculatedHeight =DEFAULT_HEIGHT*(DEFAULT_ASPECT_RATIO / currentAspectRatio);	
	
		tk2dUIScrollableArea scroll = GameObject.Find("Scrollbar").GetComponent<tk2dUIScrollableArea>();
		scroll.VisibleAreaLength = calculatedHeight - 188f;
	}
}
