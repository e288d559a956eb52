/*
 * Every frame, sets the sprite's alpha to alfa and keeps its red, green and blue.
 */
using UnityEngine;

public class SetAlpha : MonoBehaviour {
    public float alfa;
    public tk2dSprite sprite;

	void Start () {
       sprite = this.GetComponent<tk2dSprite>();
	}
	
	
	void Update () {
        
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alfa);
	}
}
