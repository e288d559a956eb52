/*
 * Completion handler for a +10 animation, plus the collider ordering the bonuses sort by.
 */
using UnityEngine;
using System.Collections;

public class PlusTen : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// Tells Training, adds 10 burgers, refreshes the UI, unlocks the cannon, returns the animator
    /// to Idle if needed and re-enables buttons.
    /// </summary>
    public void OnAnimationCompleted() 
    {
        Training.instance.OnInvokerActivated(gameObject);
        BonusReceiver.instance.IncreaseBurgersCount(10);
        GameRules.UpdateUI();
        Cannon.UnLock();
        if (GameRules.instance.krepaAnimator.CurrentClip.name != "Idle")
            GameRules.instance.krepaAnimator.Play("Idle");
        GameRules.instance.EnableButtons();
    }
}

internal class PriorityComparer : System.Collections.Generic.IComparer<Collider>
{
    public PriorityComparer()
    {
    }

    /// <summary>
    /// Orders colour pieces before bonuses; every other pair compares equal, and List.Sort is
    /// unstable, so ties have no set order.
    /// </summary>
    public int Compare(Collider x, Collider y)
    {
        if (x.GetComponent<BurgerGameObjects.ColorBurger>() != null && y.GetComponent<BurgerGameObjects.BonusObject>() != null)
            return -1;
        if (x.GetComponent<BurgerGameObjects.BonusObject>() != null && y.GetComponent<BurgerGameObjects.ColorBurger>() != null)
            return 1;
        return 0;
    }
}
