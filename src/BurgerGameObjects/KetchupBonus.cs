/*
 * Bonus that clears the column above it: a 245-unit upward raycast collects what it hits, colour
 * pieces sorted ahead of bonuses. Each piece is claimed by disabling its collider and adding it to
 * burgersToDestroy. Colour pieces show a score share and play the ketchup effect through
 * DestroyBy, bonuses are activated in turn, and other bonus-destroyable pieces get the same
 * effect. The bonus then destroys itself and drops pieces left hanging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BurgerGameObjects
{
    public class KetchupBonus : BonusObject
    {
        public const int BONUS_POWER = 5;

        public KetchupBonus()
        {
        }

        public void Init()
        {
            objectType = ObjectType.KETCHUP;
            base.Init();
        }

        public override void Activate()
        {
            base.Activate();
            SplashKetchup();
        }

        public  void SplashKetchup()
        {
            collider.enabled = false;
            burgersToDestroy.Add(this);
            Ray ray = new Ray(transform.position, Vector3.up);
            // RaycastAll returns hits in no guaranteed order, so the list is sorted before use.
            RaycastHit[] cols = Physics.RaycastAll(ray, 245f);
            Collider[] colls = new Collider[cols.Length];
            for(int i = 0; i < cols.Length; i++) 
            {
                colls[i] = cols[i].collider;
            }
            List<Collider> objs = new List<Collider>();
            objs.AddRange(colls);
            objs.Sort(new PriorityComparer());
            // Integer share: if CalculateScore gave 50 for 4 colour pieces, each shows 12.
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
                    // Pieces already claimed by this or another sweep are skipped, as is the bonus
                    // itself.
                    if (!objz.collider.enabled || burgersToDestroy.Contains(objz))
                        continue;
                    if (objz.gameObject == gameObject)
                        continue;
                    if (objz.GetComponent<BonusObject>() != null)
                    {
                        objz.collider.enabled = false;
                        burgersToDestroy.Add(objz);
                        objz.GetComponent<BonusObject>().Activate();
                    }
                    else if (objz.GetComponent<ColorBurger>() != null)
                    {
                        objz.collider.enabled = false;
                        burgersToDestroy.Add(objz);
                        objz.GetComponent<ColorBurger>().CreateScoreEffect(scorePerBurger / coloredBurgers, 0.6f);
                        objz.GetComponent<ColorBurger>().DestroyBy(objectType);
                    }
                    else if (objz.IsDestroyableByBonus())
                    {
                        objz.collider.enabled = false;
                        burgersToDestroy.Add(objz);
                        objz.DestroyBy(ObjectType.KETCHUP);
                    }
                }
            }
            // Game rules are re-checked only when ContainsAtAllDifficults reports a match among
            // the hit colliders.
            if (ContainsAtAllDifficults(objs))
                GameRules.CheckRules();
            // Destroy takes effect at frame end, so the fallen-piece check below still runs with
            // this object's lists.
            Destroy(base.gameObject);
            CheckForFallenBurgerObjects();
        }
    }
}
