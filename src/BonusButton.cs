/*
 * Bonus button whose icon fills up as a charge progress goes from 0 to 1. UpdateProgress clamps
 * the value into the icon's clip rect; at 1 it marks the button activated and lights it. Later
 * progress calls are ignored until OnButtonDeactivate clears the flag and resets progress to 0. A
 * press scales the button up, and a release counts as a click only if the pointer is still inside
 * the collider. Clicking an activated button hands its bonus to BonusReceiver; clicking an
 * uncharged one opens the matching store popup, and buying that same bonus charges the button
 * fully.
 */
using System;
using UnityEngine;

public class BonusButton : MonoBehaviour
{
    public tk2dSprite buttonSprite;
    public tk2dClippedSprite iconSprite;
    public tk2dSpriteAnimator animator;
    public tk2dSprite light;
    public BonusType bonusType;
    private bool isActivated = false;
    private bool isDown = false;
    /// <summary>
    /// Scale applied to x and y while the button is held down.
    /// </summary>
    public float scale = 1.1F;

    // Use this for initialization
    void Start()
    {
        UpdateProgress(0);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Reset()
    {
        OnButtonDeactivate();
        isDown = false;
    }

    public void UpdateProgress(float progress)
    {
        // Once activated, the full charge cannot be lowered by progress updates until
        // deactivation.
        if (isActivated)
        {
            return;
        }

        // The check runs before clamping, so any value of 1 or more plays the sound, but only
        // while the button object is active.
        if (gameObject.activeSelf && progress >= 1)
        {
            SoundManager.SetSound((int) BurgerGameSounds.OnButtonActive, false);
        }
        if (progress > 1)
        {
            progress = 1;
        }
        else if (progress < 0)
        {
            progress = 0;
        }
        // The clip height is the fill fraction; e.g. progress 0.4 shows 40% of the icon's height.
        iconSprite.ClipRect = new Rect(0, 0, 1, progress);
        if (progress == 1 && !isActivated)
        {
            OnButtonActivate();
            iconSprite.ClipRect = new Rect(0, 0, 1, progress);
        }
    }

    public void OnButtonActivate()
    {
        Training.instance.OnInvokerActivated(gameObject);
        light.gameObject.SetActive(true);
        isActivated = true;
    }

    public void OnButtonDeactivate()
    {
        light.gameObject.SetActive(false);
        isActivated = false;
        // isActivated is cleared first so this reset is not swallowed by the early return in
        // UpdateProgress.
        UpdateProgress(0);
    }

    public void OnButtonDown()
    {
        transform.localScale = new Vector3(scale, scale, 1);
        isDown = true;
    }

    private void OnBonusBought(bool isBuy, StorePopUp.Purchase? BoughtBonus)
    {
        if (BoughtBonus.HasValue)
        {
            // Relies on each BonusType value casting to the matching StorePopUp.Purchase value.
            // Buying a different bonus leaves this button untouched.
            if (isBuy && BoughtBonus.Value == (StorePopUp.Purchase)bonusType)
            {
                UpdateProgress(1f);
            }
        }
    }

    public void OnButtonUp()
    {
        transform.localScale = Vector3.one;
        // The mouse position is projected into world space and moved to the button's depth, so the
        // bounds test compares only x and y.
        Vector3 rayPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        rayPosition = new Vector3(rayPosition.x, rayPosition.y, transform.position.z);
        bool isInside = collider.bounds.Contains(rayPosition);
        if (!isInside)
        {
            isDown = false;
            return;
        }
        // isDown ensures a release counts only when the press also started on this button.
        if (isDown)
        {
            OnClick();
        }
        isDown = false;
    }
    private void OnMouseDown()
    {
        OnButtonDown();
    }

    private void OnMouseUp()
    {
        OnButtonUp();
    }

    private void OnClick()
    {
        // Both branches report the training action first, so a focused training step advances
        // whatever the button's charge.
        if (isActivated)
        {
            Training.instance.OnTrainingActionComplete(gameObject);
            BonusReceiver.instance.SelectBonus(bonusType, animator);
            OnButtonDeactivate();
        }
        else
        {
            Training.instance.OnTrainingActionComplete(gameObject);
            // Only these four bonus types open the store; any other type does nothing while
            // uncharged.
            switch (bonusType)
            {
                case BonusType.COLA:
                    StorePopUp.instance.Show(StorePopUp.Purchase.sprite, OnBonusBought);
                    break;
                case BonusType.HOT_BURGER:
                    StorePopUp.instance.Show(StorePopUp.Purchase.hotBurger, OnBonusBought);
                    break;
                case BonusType.KETCHUP:
                    StorePopUp.instance.Show(StorePopUp.Purchase.ketchup, OnBonusBought);
                    break;
                case BonusType.PIZZA:
                    StorePopUp.instance.Show(StorePopUp.Purchase.flyPizza, OnBonusBought);
                    break;
            }
        }
    }
}
