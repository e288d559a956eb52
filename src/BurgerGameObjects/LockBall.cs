/*
 * Implements the colored lock obstacle: Init turns lockColor into the matching LOCK_ objectType
 * and id, UpdateColor also sets its sphere sprite, and Unlock turns the object into a normal color
 * ball of the same color in place.
 */
using UnityEngine;

namespace BurgerGameObjects
{
    public class LockBall : DifficultObject
    {

        /// <summary>
        /// These values, 150 to 153, differ from color ball values and list BLUE first, so
        /// conversions go by name through switches.
        /// </summary>
        public enum LockColor
        {
            BLUE = 150,
            GREEN,
            RED,
            YELLOW
        }

        public LockColor lockColor;

        public void Init()
        {

            switch (lockColor)
            {
                case LockColor.RED:
                    objectType = ObjectType.LOCK_RED;
                    break;
                case LockColor.GREEN:
                    objectType = ObjectType.LOCK_GREEN;
                    break;
                case LockColor.BLUE:
                    objectType = ObjectType.LOCK_BLUE;
                    break;
                case LockColor.YELLOW:
                    objectType = ObjectType.LOCK_YELLOW;
                    break;
            }

            base.Init();
        }

        public void UpdateColor()
        {
            Init();
            tk2dSprite lockSprite = GetComponent<tk2dSprite>();
            // For example, YELLOW gives the sprite "sphere_yellow".
            lockSprite.SetSprite("sphere_" + lockColor.ToString().ToLower());
        }


        /// <summary>
        /// The collider is switched off first and ConstructBurger switches it back on; an
        /// objectType that is not a lock falls back to RED.
        /// </summary>
        public void Unlock()
        {
            SoundManager.SetSound(40);
            collider.enabled = false;

            ColorBurger.ObjectType colorBurgerMode = ColorBurger.ObjectType.RED;

            switch (objectType)
            {
                case ObjectType.LOCK_RED:
                    colorBurgerMode = ColorBurger.ObjectType.RED;
                    break;
                case ObjectType.LOCK_GREEN:
                    colorBurgerMode = ColorBurger.ObjectType.GREEN;
                    break;
                case ObjectType.LOCK_BLUE:
                    colorBurgerMode = ColorBurger.ObjectType.BLUE;
                    break;
                case ObjectType.LOCK_YELLOW:
                    colorBurgerMode = ColorBurger.ObjectType.YELLOW;
                    break;
            }


            ColorBurger.ConstructBurger(this.gameObject, colorBurgerMode);
        }

    }
}
