/*
 * Eats throwables that hit it and plays a closing-mouth animation. A thrown ColorBurger, or any
 * BonusObject whose collider is still enabled, is stopped and passed to Activate, which plays a
 * sound and calls Eat. Eat disables the collider, pools colored chips, destroys other throwables
 * except a HotBurgerBonus, restarts Eating and ends the turn. Eating reopens the mouth after a
 * second, or for a hot burger hides it, tints the spikes red and activates the bonus after half a
 * second.
 */
using System.Collections.Generic;
using UnityEngine;
using BurgerGameObjects;
using System.Collections;

namespace BurgerGameObjects
{
    public class Spikes : DifficultObject
    {
        public Spikes()
        {
        }
        public void Init()
        {
            objectType = ObjectType.SPIKES;
            base.Init();
        }

        void OnTriggerEnter(Collider collider)
        {
            if (collider.GetComponent<ColorBurger>() != null || collider.GetComponent<BonusObject>() != null)
            {
                // A disabled collider means the object was already handled; the bonus branch turns
                // its collider off so later trigger events skip it.
                if (collider.enabled)
                {
                    ColorBurger burger = collider.GetComponent<ColorBurger>();
                    if (burger != null && burger.isThrowing)
                    {
                        burger.OnThrowEnd();
                        burger.isAttaching = false;
                        Activate(burger);
                    }
                    else if (collider.GetComponent<BonusObject>() != null)
                    {
                        BonusObject bonus = collider.GetComponent<BonusObject>();
                        bonus.OnThrowEnd();
                        Destroy(bonus.rigidbody);
                        collider.enabled = false;                        
                        Activate(bonus);
                    }
                }
            }
        }
        public void Activate(Throwable agent)
        {
            SoundManager.SetSound(34, false);
            Eat(agent);
        }

        public void Eat(Throwable throwable)
        {
            throwable.gameObject.collider.enabled = false;
            // Eating receives null for pooled or destroyed objects, so only a HotBurgerBonus
            // reaches the coroutine as a live reference.
            if (throwable.gameObject.GetComponent<ColorBurger>() != null)
            {
                ColorBurger.ToPool(throwable.gameObject.GetComponent<ColorBurger>());
                throwable = null;
            }
            else if (throwable.gameObject.GetComponent<HotBurgerBonus>() == null)
            {
                Destroy(throwable.gameObject);
                throwable = null;
            }
            // Coroutines started by name can be stopped by name, so a new hit restarts the
            // animation instead of running two at once.
            StopCoroutine("Eating");
            StartCoroutine("Eating", throwable);
            GameRules.nextTurn();
            
        }
        IEnumerator Eating(Throwable burger)
        {
            tk2dSprite sprite = GetComponent<tk2dSprite>();
            sprite.SetSprite("kill_spikes_close_mouth");

            if (burger != null && burger.gameObject.GetComponent<HotBurgerBonus>() != null)
            {
                burger.gameObject.renderer.enabled = false;
                burger.gameObject.transform.position = transform.position;
                sprite.color = Color.red;
                yield return new WaitForSeconds(0.5f);
                burger.gameObject.GetComponent <HotBurgerBonus>().Activate();
                
            }
            else
            {
                yield return new WaitForSeconds(1.0f);
                GetComponent<tk2dSprite>().SetSprite("kill_spikes");
            }
            yield return null;
        }
    }

   

}
