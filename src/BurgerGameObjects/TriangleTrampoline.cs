/*
 * Rotating trampoline that bounces throwables entering its trigger and reflects each one once per
 * pass. Enter and stay events call Reflect. Reflect skips a throwable whose isInReflectionProcess
 * flag is set; otherwise it sets the flag, remembers the throwable and reflects it off the normal
 * PositionFinder finds. Exit clears the flag for the remembered throwable, and Init sets the
 * rotation animation's speed.
 */
using UnityEngine;
using BurgerGameObjects;

namespace BurgerGameObjects
{
    public class TriangleTrampoline : DifficultObject, Reflectable
    {
        /// <summary>
        /// Playback multiplier for the TriangleRotation clip, applied only in Init;
        /// LevelObjectsEntity saves it as the object's aOffs.
        /// </summary>
        public float speed = 1.0f;
        private Throwable enteredThrowable;
        public TriangleTrampoline() { }
     
        private void OnTriggerEnter(Collider collider)
        {
            Throwable throwable = collider.gameObject.GetComponent<BurgersGameObject>() as Throwable;
            if (throwable != null)
            {
                Reflect(throwable);
            }
        }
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

        public void Init()
        {
            objectType = ObjectType.TRIANGLE_TRAMPOLINE;
            // Indexing the Animation component by name requires a clip called TriangleRotation on
            // this object.
            animation["TriangleRotation"].speed = speed;
            base.Init();
       
        }



        #region Reflectable members

        GameObject Reflectable.gameObject
        {
            get { return base.gameObject; }
        }

        #endregion
    }
}
