/// <summary>
/// Names the two anchor sides of an object, UP and DOWN.
/// </summary>
public enum AnchorPoint
{
	UP,
	DOWN
}
