/*
 * Steel obstacle that only registers its object type on Init and plays a sound whenever anything
 * enters its trigger.
 */
using UnityEngine;
using BurgerGameObjects;

namespace BurgerGameObjects
{
    public class SteelBall : DifficultObject
    {
        public SteelBall()
        {
        }
        public void Init()
        {
            objectType = ObjectType.STEEL;
            base.Init();
        }

        void OnTriggerEnter(Collider collider)
        {
            SoundManager.SetSound(35, false);
        }
    }
}
