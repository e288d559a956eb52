/*
 * Bonus that clears its row: a 580-unit raycast rightwards from x = 0 at the bonus's height
 * collects the hits, colour pieces sorted before bonuses. Colour pieces get an equal score share
 * and the sprite effect via DestroyBy. Other bonuses are activated and bonus-destroyable pieces
 * get the same effect, each after its collider is disabled and it joins burgersToDestroy. Rules
 * are re-checked when needed, hanging pieces fall, and the bonus destroys itself.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace BurgerGameObjects
{
    public class SpriteBonus : BonusObject
    {
        public SpriteBonus()
        {
        }

        public void Init()
        {
            objectType = ObjectType.SPRITE;
            base.Init();
        }

        public override void Activate()
        {
            base.Activate();
            SplashSprite();
        }

        public void SplashSprite()
        {
            // Listing itself first makes the Contains check below skip the bonus when the ray hits
            // it.
            burgersToDestroy.Add(this);
            // Starting at x = 0 rather than at the bonus lets the ray reach pieces on its left as
            // well as its right.
            Ray ray = new Ray(new Vector3(0, transform.position.y), Vector3.right);
            RaycastHit[] cols = Physics.RaycastAll(ray, 580f);
            Collider[] colls = new Collider[cols.Length];
            for (int i = 0; i < cols.Length; i++)
            {
                colls[i] = cols[i].collider;
            }
            List<Collider> objs = new List<Collider>();
            objs.AddRange(colls);
            objs.Sort(new PriorityComparer());
            int coloredBurgers = ColorBurger.GetColorBurgersCount(objs);
            int scorePerBurger = GameController.CalculateScore(coloredBurgers);

            foreach (var obj in objs)
            {
                BurgersGameObject objz = obj.GetComponent<BurgersGameObject>();
                if (objz == null)
                {
                }
                else
                {
                    if (!objz.collider.enabled || burgersToDestroy.Contains(objz))
                        continue;
                    if (objz.GetComponent<ColorBurger>() != null)
                    {
                        objz.collider.enabled = false;
                        burgersToDestroy.Add(objz);
                        // Integer share: 90 from CalculateScore over 4 colour pieces gives 22
                        // each.
                        objz.GetComponent<ColorBurger>().CreateScoreEffect(scorePerBurger / coloredBurgers, 1f);
                        objz.GetComponent<ColorBurger>().DestroyBy(ObjectType.SPRITE);
                    }
                    else
                    if (objz.GetComponent<BonusObject>() != null)
                    {
                        burgersToDestroy.Add(objz);
                        objz.collider.enabled = false;
                        objz.GetComponent<BonusObject>().Activate();
                    }
                    else
                    if (objz.IsDestroyableByBonus())
                    {
                        objz.collider.enabled = false;
                        burgersToDestroy.Add(objz);
                        objz.DestroyBy(BonusObject.ObjectType.SPRITE);
                    }
                }
            }
            if (BonusObject.ContainsAtAllDifficults(objs))
                GameRules.CheckRules();
            CheckForFallenBurgerObjects();
            Destroy(gameObject);
        }
    }
}
