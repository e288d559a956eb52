/*
 * At start, places this sprite one anchor-sprite height below (UP) or above (DOWN) the anchor
 * sprite, starting from the anchor's local position.
 */
using UnityEngine;

public class VerticalSpriteAnchor : MonoBehaviour
{
    public tk2dSprite anchorToSprite;
    public AnchorPoint anchorPoint;
	
	void Start ()
	{
	    tk2dSprite sprite = GetComponent<tk2dSprite>();
	    Vector3 position = anchorToSprite.transform.localPosition;
        float height = anchorToSprite.CurrentSprite.boundsData[1].y;
	    // Any other anchorPoint value leaves the position unchanged.
	    if (anchorPoint == AnchorPoint.UP)
	    {
	        sprite.transform.localPosition = new Vector3(position.x, position.y - height, position.z);
	    }
	    else if (anchorPoint == AnchorPoint.DOWN)
	    {
	        sprite.transform.localPosition = new Vector3(position.x, position.y + height, position.z);
	    }
    }
}
