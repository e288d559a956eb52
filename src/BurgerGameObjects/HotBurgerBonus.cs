/*
 * Bonus that blasts everything within 90 units. On activation it claims the bonus, colour and
 * bonus-destroyable pieces around it by disabling their colliders, then starts a blow animation.
 * The claimed pieces are scored, pooled, chain-activated or destroyed only when the animation
 * raises its event on frame 6, after which loose pieces fall. When the clip ends the animation
 * object is removed and the controller checks for a shift.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace BurgerGameObjects
{
    public class HotBurgerBonus : BonusObject
    {
        private GameObject blowAnimation;

        public HotBurgerBonus()
        {
        }

        public void Init()
        {
            objectType = ObjectType.HOT_BURGER;
            base.Init();
        }

        public override void Activate()
        {
            base.Activate();
            Blow();
        }

        /// <summary>
        /// PriorityComparer puts colour pieces ahead of bonuses; disabling each claimed collider
        /// makes other bonus sweeps, which test collider.enabled, pass over it.
        /// </summary>
        public void Blow()
        {
            burgersToDestroy.Add(this);
            PlayBlowAnimation();
            // Own collider off first so other bonus sweeps skip this bonus.
            collider.enabled = false;
            List<Collider> colliders = new List<Collider>();
            var cols = Physics.OverlapSphere(transform.position, 90f);
            colliders.AddRange(cols);
            colliders.Sort(new PriorityComparer());
            foreach (var col in colliders)
            {
                BurgersGameObject obj = col.GetComponent<BurgersGameObject>();
                if (obj != null && !burgersToDestroy.Contains(obj) && obj.collider.enabled)
                {
                    if (obj.GetComponent<BonusObject>() != null)
                    {
                        burgersToDestroy.Add(obj);
                        obj.collider.enabled = false;
                    }
                    else if (obj.GetComponent<ColorBurger>() != null)
                    {
                        obj.collider.enabled = false;
                        burgersToDestroy.Add(obj);
                    }
                    else if (obj.IsDestroyableByBonus())
                    {
                        obj.collider.enabled = false;
                        burgersToDestroy.Add(obj);
                    }
                }
            }
        }

        private void PlayBlowAnimation()
        {
            blowAnimation = new GameObject("blow!!!");
            blowAnimation.transform.localScale = new Vector3(2, 2, 2);
            
            blowAnimation.AddComponent<tk2dSprite>();
            blowAnimation.transform.position = transform.position;
            tk2dSpriteAnimator animator = tk2dSpriteAnimator.AddComponent(blowAnimation, GameResources.effectsAnimation, 1);
            // Event callbacks fire during playback; OnReallyDestroy acts only on frame 6.
            animator.AnimationEventTriggered = OnReallyDestroy;
            animator.AnimationCompleted = OnBlowEnd;
            animator.Play("BlowClip");
        }

        void OnBlowEnd(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
            Destroy(animator.gameObject);
            GameController.instance.CheckIsShiftNeeded();
        }

        void OnReallyDestroy(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame)
        {
            if (frame == 6)
            {
                // Integer share of the score: if CalculateScore gave 100 for 3 colour pieces, each
                // shows 33.
                int colorLength = ColorBurger.GetColorBurgersCount(burgersToDestroy);
                int score = GameController.CalculateScore(colorLength);

                // Walks a copy of the list; other bonuses caught in the blast are activated here,
                // so blasts chain.
                foreach (var obj in burgersToDestroy.ToArray())
                {
                    if (obj.GetComponent<BonusObject>() != null && obj != this)
                    {
                        BonusObject bonus = obj.GetComponent<BonusObject>();
                        bonus.Activate();
                    }
                    if (obj.GetComponent<ColorBurger>() != null)
                    {
                        ColorBurger burger = obj.GetComponent<ColorBurger>();
                        burger.CreateScoreEffect(score / colorLength, 0);
                        if (burger.containsKey)
                        {
                            burger.OnKeyBallDestroyed();
                        }
                        ColorBurger.ToPool(burger);
                    }

                    if (obj.IsDestroyableByBonus()) 
                    {
                        Destroy(obj.gameObject);
                    }
                }
                // Unity's overloaded null check is false once this component has been destroyed.
                if (this != null)
                {
                    Destroy(gameObject);
                }
                // Neighbours of the blasted pieces that lose their hold then fall.
                CheckForFallenBurgerObjects();
                burgersToDestroy.Clear();
            }
        }
    }
}
