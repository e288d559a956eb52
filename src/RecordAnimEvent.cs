/*
 * Plays the sprite animation on the child named RecordAnimation when AnimPlay runs, finding that
 * child again on each call.
 */
using UnityEngine;

public class RecordAnimEvent : MonoBehaviour
{

    public tk2dSpriteAnimator RecordAnimation;
    public tk2dSpriteAnimator RecordTextAnimation;

    // Use this for initialization
    void Start()
    {
    }
	void Update () {
	
	}

    public void AnimPlay()
    {
        RecordTextAnimation = transform.FindChild("RecordAnimation").GetComponent<tk2dSpriteAnimator>();
        RecordTextAnimation.Play();
    }
}
