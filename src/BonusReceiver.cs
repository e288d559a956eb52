/*
 * Applies bonuses picked from the bonus buttons to the cannon. The animator overload locks the
 * cannon, resets the matching bonus counter in GameRules and plays the bonus's road animation. The
 * road's end callback loads the bonus throwable into the cannon, plays a sound, reports the
 * training invoker and unlocks the cannon. The bool overload handles the color, plus-ten and super
 * crosshair bonuses and refuses while their animation is still playing. IncreaseBurgersCount puts
 * random burgers at the front of the shared throwable queue.
 */
using System;
using System.Linq;
using BurgerGameObjects;
using UnityEngine;

public class BonusReceiver : MonoBehaviour
{
    public Cannon cannon;

    /// <summary>
    /// Set in Awake; other classes reach the receiver through this field.
    /// </summary>
    public static BonusReceiver instance;
    public RoadAnimation burgerRoad;
    public RoadAnimation spriteRoad;
    public RoadAnimation pizzaRoad;
    public RoadAnimation ketchupRoad;

    void Awake()
    {
        instance = this;
        // Roads start hidden and are shown only when their bonus is selected.
        burgerRoad.gameObject.SetActive(false);
        spriteRoad.gameObject.SetActive(false);
        pizzaRoad.gameObject.SetActive(false);
        ketchupRoad.gameObject.SetActive(false);
    }

    public void SelectBonus(BonusType bonusType, tk2dSpriteAnimator animator)
    {
        // The cannon stays locked until the chosen road's end callback calls Cannon.UnLock.
        Cannon.Lock();
        switch (bonusType)
        {
            case BonusType.COLA:
                GameRules.instance.spriteBonusBalls = 0;
                spriteRoad.gameObject.SetActive(true);
                // Plain assignment replaces any callback set on this road by an earlier selection.
                spriteRoad.onAnimationEnded = OnSpriteAnimationEnded;
                spriteRoad.StartAnimation();
                break;
            case BonusType.HOT_BURGER:
                burgerRoad.gameObject.SetActive(true);
                burgerRoad.onAnimationEnded = OnBurgerAnimationEnded;
                burgerRoad.StartAnimation();
                GameRules.instance.hotBurgerBonusBalls = 0;
                break;
            case BonusType.KETCHUP:
                ketchupRoad.gameObject.SetActive(true);
                ketchupRoad.onAnimationEnded = OnKetchupAnimationEnded;
                ketchupRoad.StartAnimation();
                GameRules.instance.ketchupBonusBalls = 0;
                break;
            case BonusType.PIZZA:
                pizzaRoad.gameObject.SetActive(true);
                pizzaRoad.onAnimationEnded = OnPizzaAnimationEnded;
                pizzaRoad.StartAnimation();
                GameRules.instance.pizzaBonusBalls = 0;
                break;
        }
    }

    /// <summary>
    /// Returns false when the bonus can't be applied right now, and true otherwise, including for
    /// types the switch does not handle.
    /// </summary>
    public bool SelectBonus(BonusType bonusType)
    {
        switch (bonusType)
        {
            case BonusType.COLOR:
                // Refused while the color animation plays, when there is no current throwable, or
                // when the current throwable's object name shows it is already a color bonus.
                if (Cannon.instance.colorSpriteAnimator.animation.isPlaying || Cannon.instance.currentThrowable == null
                    || Cannon.instance.currentThrowable.gameObject.name.Contains("ColorBonus"))
                {
                    return false;
                }
                else
                {
                    // The tk2d completion callback swaps in the ColorBonus throwable when the clip
                    // ends.
                    Cannon.instance.colorSpriteAnimator.AnimationCompleted = OnAnimationEndedDelegate;
                    Cannon.instance.colorSpriteAnimator.animation.Play("ColorBonus");
                }
                break;
            case BonusType.PLUS_TEN:
                if (Cannon.instance.plusTenText.animation.isPlaying)
                {
                    return false;
                }
                else
                {
                    Cannon.instance.plusTenText.animation.Play("FadeText");
                    GameRules.UpdateUI();
                    Cannon.Lock();
                }
                break;
            case BonusType.SUPER_CROSSHAIR:
                Cannon.instance.crosshair.superCrosshair = true;
                break;
        }
        return true;
    }

    public void IncreaseBurgersCount(int count)
    {
        // The queue is snapshotted, cleared and refilled with the new random burgers first and the
        // old entries after, so the added burgers are thrown first; e.g. [A, B] with count 2
        // becomes [R, R, A, B].
        int[] newData = GameRules.throwableQueue.ToArray();
        GameRules.throwableQueue.Clear();

        for (int i = 0; i < count; i++)
        {
            GameRules.throwableQueue.Enqueue(BurgerIDColor.RANDOM);
        }

        foreach (int data in newData)
        {
            GameRules.throwableQueue.Enqueue(data);
        }

        GameRules.burgersRemained += count;

        // Fills empty cannon slots from the refreshed queue so the added burgers are usable at
        // once.
        if (Cannon.instance.currentThrowable == null)
        {
            Cannon.instance.SetCurrentThrowable(Cannon.instance.GetNextThrowable());
        }

        if (Cannon.instance.secondThrowable == null)
        {
            Cannon.instance.SetSecondThrowable(Cannon.instance.GetNextThrowable());
        }
    }

    void OnAnimationEndedDelegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // The animator object is hidden; only for the clip named ColorClip is it shown again at
        // zero scale after the ColorBonus is loaded.
        animator.gameObject.SetActive(false);
        if (clip.name == @"ColorClip")
        {
            Cannon.instance.SetCurrentThrowable(BonusObject.Create<ColorBonus>());
            animator.gameObject.SetActive(true);
            animator.gameObject.transform.localScale = Vector3.zero;
            SoundManager.SetSound((int) BurgerGameSounds.COLOR, false);
        }
        // Unlocks after every completed clip, whatever its name.
        Cannon.UnLock();
    }

    /// <summary>
    /// Each road callback keeps the same order: report the invoker so training can advance, load
    /// the bonus throwable, play the sound, then unlock.
    /// </summary>
    public void OnSpriteAnimationEnded()
    {
        Training.instance.OnInvokerActivated(gameObject);
        Cannon.instance.SetCurrentThrowable(BonusObject.Create<SpriteBonus>());
        SoundManager.SetSound((int) BurgerGameSounds.COLOR, false);
        Cannon.UnLock();
    }

    public void OnBurgerAnimationEnded()
    {
        Training.instance.OnInvokerActivated(gameObject);
        Cannon.instance.SetCurrentThrowable(BonusObject.Create<HotBurgerBonus>());
        SoundManager.SetSound((int) BurgerGameSounds.COLOR, false);
        Cannon.UnLock();
    }

    public void OnPizzaAnimationEnded()
    {
        Training.instance.OnInvokerActivated(gameObject);
        Cannon.instance.SetCurrentThrowable(BonusObject.Create<PizzaBonus>());
        SoundManager.SetSound((int) BurgerGameSounds.COLOR, false);
        Cannon.UnLock();
    }

    public void OnKetchupAnimationEnded()
    {
        Training.instance.OnInvokerActivated(gameObject);
        Cannon.instance.SetCurrentThrowable(BonusObject.Create<KetchupBonus>());
        SoundManager.SetSound((int) BurgerGameSounds.COLOR, false);
        Cannon.UnLock();
    }
}
