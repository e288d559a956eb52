/*
 * At start, stretches this sprite vertically to fill the gap between the top and bottom sprite
 * groups and centres it in that gap.
 */
using UnityEngine;

public class Stretchable : MonoBehaviour
{
    public tk2dSprite[] topSprites;
    public tk2dSprite[] bottomSprites;
	// Use this for initialization
	void Start ()
	{
	    FillBetweenSprites(topSprites, bottomSprites);
	}

    private void FillBetweenSprites(tk2dSprite[] top, tk2dSprite[] bottom)
    {
        float topHeight = 0f;
        float topPos = 0f;


        


        // The loops sum each group's heights from boundsData[1].y, keeping the highest top
        // position and the lowest bottom position.
        for (int i = 0; i < top.Length; i++)
        {
            topHeight += top[i].CurrentSprite.boundsData[1].y;
            if (top[i].transform.position.y > topPos)
                topPos = top[i].transform.position.y;
        }

        float bottomHeight = 0f;
        float bottomPos = 99999f;
        for (int i = 0; i < bottom.Length; i++)
        {
            bottomHeight += bottom[i].CurrentSprite.boundsData[1].y;
            if (bottom[i].transform.position.y < bottomPos)
                bottomPos = bottom[i].transform.position.y;
        }



        // This is the space left between the groups; if they already fill or overlap it, the value
        // is negative and nothing changes.
        float newSpaint = topPos - bottomPos - (topHeight + bottomHeight);

        if (newSpaint < 0)
            return;

        transform.localPosition = new Vector3(transform.localPosition.x, (topPos - bottomPos) / 2 - topHeight - newSpaint/2, transform.localPosition.z);

        // The scale is the gap over this sprite's own height; e.g. a 300-unit gap and a 100-unit
        // sprite give 3.
        float newScaleY = newSpaint / GetComponent<tk2dSprite>().CurrentSprite.boundsData[1].y;

        

        transform.localScale = new Vector3(1, newScaleY, 1);
    }
}
