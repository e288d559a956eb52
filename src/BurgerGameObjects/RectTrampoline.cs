/*
 * Bounces throwables that enter its trigger and reflects each one once per pass. Enter and stay
 * events both call Reflect, which acts only while the throwable's isInReflectionProcess flag is
 * false: it sets the flag, remembers the throwable and reflects it off the normal PositionFinder
 * finds. Exit clears the flag for the remembered throwable, so it can bounce again later.
 */
using UnityEngine;
using BurgerGameObjects;

namespace BurgerGameObjects
{
    public class RectTrampoline : DifficultObject, Reflectable
    {
        /// <summary>
        /// Only the most recently reflected throwable is tracked, and exit clears the flag only for
        /// this one.
        /// </summary>
        private Throwable enteredThrowable;
        public RectTrampoline()    { }

        private void OnTriggerEnter(Collider collider)
        {
            Throwable throwable = collider.gameObject.GetComponent<BurgersGameObject>() as Throwable;
            if (throwable != null)
            {
                print("catch throwable");
                Reflect(throwable);
            }
        }
        /// <summary>
        /// Catches a throwable still inside the trigger once its flag is clear; while the flag is
        /// set the call does nothing.
        /// </summary>
        private void OnTriggerStay(Collider collider)
        {
            Throwable throwable = collider.gameObject.GetComponent<BurgersGameObject>() as Throwable; 
            if (throwable != null)
            {
                Reflect(throwable);                
            }
        }
        private void OnTriggerExit(Collider collider)
        {
            if (enteredThrowable != null && collider.GetComponent<BurgersGameObject>() as Throwable == enteredThrowable)
            {
                enteredThrowable.isInReflectionProcess = false;
                enteredThrowable = null;
            }
        }
        public void Init()
        {
            objectType = ObjectType.RECT_TRAMPOLINE;
            base.Init();
        }
        public void Reflect(Throwable throwable)
        {
            if (!throwable.isInReflectionProcess)
            {
                SoundManager.SetSound(39, false);
                enteredThrowable = throwable;
                throwable.isInReflectionProcess = true;
                throwable.Reflect(PositionFinder.GetReflectionNormal(throwable, this));
            }
        }


        GameObject Reflectable.gameObject
        {
            get { return base.gameObject; }
        }
    }
}
