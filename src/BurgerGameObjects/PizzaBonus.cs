/*
 * Bonus that clears a small circle: RunPizza claims the pieces within 30 units of a point offset
 * from the pizza. It sorts them by CircleComparer around that point and hands them to a coroutine
 * that removes one every 0.05 s. The coroutine runs on GameController, while the pizza plays
 * PizzaAnim and, through Update, follows localTransformOffset from its saved local position. After
 * the last piece and a further 0.6 s the controller checks whether a shift is needed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace BurgerGameObjects
{
    public class PizzaBonus : BonusObject
    {
        /// <summary>
        /// Added to the saved local position each frame while the animation runs.
        /// </summary>
        public Vector3 localTransformOffset;
        private bool isAnimating;
        /// <summary>
        /// Number of colour pieces claimed by OverlapBall; the per-piece score divides by it.
        /// </summary>
        private int colorBurgersCount;
        private Vector3 natPosition;

        public PizzaBonus()
        {
        }

        public void Init()
        {
            objectType = ObjectType.PIZZA;
            base.Init();
        }

        public override void Activate()
        {
            base.Activate();
            RunPizza();
        }

        private void Update()
        {
            if (isAnimating)
            {
                transform.localPosition = natPosition + localTransformOffset;
            }
        }

         public void RunPizza()
        {
            List<BurgersGameObject> balls = OverlapBall();
            CircleComparer comparer = new CircleComparer();
            // The comparer's origin is the same centre that OverlapBall searches around.
            comparer.zeroCoordinates = transform.position + new Vector3(ChipRow.UNEVEN_OFFSET, GameController.OFFSET_HEIGHT);
            balls.Sort(comparer);
            burgersToDestroy.AddRange(balls);
            burgersToDestroy.Add(this);
            
            // The coroutine runs on the game controller so it keeps going after this pizza is
            // destroyed at the end of its animation.
            GameController.instance.StartCoroutine(DestroyBallsInOrder(balls));      
            
            natPosition = transform.localPosition;
            this.animation.Play("PizzaAnim");
            isAnimating = true;
        }



        private void DestroyOnAnimationEnd()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Works through each piece in order: colour pieces fade, show a score, return to the pool
        /// and release a key. Other bonuses are activated and bonus-destroyable pieces destroyed,
        /// with a fallen-piece check after each; six pieces take about 0.3 s before the final 0.6 s
        /// wait.
        /// </summary>
        private System.Collections.IEnumerator DestroyBallsInOrder(List<BurgersGameObject> burgersGameObjects)
        {
            foreach (BurgersGameObject burger in burgersGameObjects)
            {
                if (burger.GetComponent<ColorBurger>() != null)
                {
                    burger.GetComponent<ColorBurger>().CreateFadeOutEffect();
                    // Skips the score when no colour piece was claimed, avoiding a division by
                    // zero; CalculateScore 60 for 3 gives 20 each.
                    if (colorBurgersCount != 0)
                    {
                        burger.GetComponent<ColorBurger>().CreateScoreEffect(GameController.CalculateScore(colorBurgersCount) / colorBurgersCount, 0.4f);
                    }

                    ColorBurger.ToPool(burger.GetComponent<ColorBurger>());
                    if (burger.GetComponent<ColorBurger>().containsKey)
                    {
                        burger.GetComponent<ColorBurger>().OnKeyBallDestroyed();
                    } 

                }
                else
                if (burger.GetComponent<BonusObject>() != null && burger.GetComponent<BonusObject>() != this)
                {
                    burger.GetComponent<BonusObject>().Activate();
                }
                else
                if (burger.IsDestroyableByBonus())
                {
                    Destroy(burger.gameObject);
                }
                CheckForFallenBurgerObjects();

                yield return new WaitForSeconds(0.05f);
            }
            yield return new WaitForSeconds(0.6f);
            GameController.instance.CheckIsShiftNeeded();
        }
       

        /// <summary>
        /// Resets the count, then checks each enabled collider in the sphere. Colour pieces not
        /// exactly at the centre are counted and claimed; failing that, bonus-destroyable pieces
        /// and then bonus pieces are claimed. Claiming disables the collider so other sweeps pass
        /// over it.
        /// </summary>
        private List<BurgersGameObject> OverlapBall()
        {
            colorBurgersCount = 0;
            List<BurgersGameObject> returnList = new List<BurgersGameObject>();
            Vector3 pizzaCenter = transform.position + new Vector3(ChipRow.UNEVEN_OFFSET, GameController.OFFSET_HEIGHT);
            var objs = Physics.OverlapSphere(pizzaCenter, 30f);
            foreach (var col in objs)
            {
                ColorBurger cBurger = col.GetComponent<ColorBurger>();
                if (!col.enabled)
                    continue;
                if (col.gameObject.transform.position != pizzaCenter && cBurger != null && cBurger != this)
                {
                    cBurger.collider.enabled = false;
                    colorBurgersCount++;
                    returnList.Add(cBurger);
                }
                else
                if (col.GetComponent<BurgersGameObject>() != null && col.GetComponent<BurgersGameObject>().IsDestroyableByBonus())
                {
                    col.enabled = false;
                    returnList.Add(col.GetComponent<BurgersGameObject>());
                }
                else
                if (col.GetComponent<BonusObject>() != null)
                {
                    col.enabled = false;
                    returnList.Add(col.GetComponent<BonusObject>());
                }
            }
            return returnList;
        }

    }
}
