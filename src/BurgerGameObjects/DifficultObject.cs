/*
 * Base for obstacles placed in chip rows: each subclass sets objectType in its own Init and calls
 * the base Init, which copies that value into objectId. Create<T> loads the subclass prefab from
 * Resources under Difficults, instantiates it, reaches that Init through SendMessage and returns
 * the T component.
 */
using System;
using UnityEngine;

namespace BurgerGameObjects
{
    public class DifficultObject : BurgersGameObject
    {
        /// <summary>
        /// Obstacle ids start at 200, e.g. MINE is 209, which keeps them apart from color ball ids.
        /// </summary>
        public enum ObjectType
        {
            CORE_CANNON = 200,
            TRIANGLE_TRAMPOLINE,
            RECT_TRAMPOLINE,
            LOCK_RED,
            LOCK_GREEN,
            LOCK_BLUE,
            LOCK_YELLOW,
            STEEL,
            ROBO,
            MINE,
            SPIKES

        }


        private const string PREFABS_DIR = "Difficults/";

        protected override int objectId { get; set; }
        public ObjectType objectType;

        protected void Init()
        {
            objectId = (int)objectType;
        }

        /// <summary>
        /// SendMessage calls each method named Init on the object's components, so the subclass's
        /// public Init runs.
        /// </summary>
        public static T Create<T>(Vector3 localPosition, ChipRow row) where T : DifficultObject
        {
            GameObject gameObject = Instantiate(LoadPrefab(typeof(T))) as GameObject;
            gameObject.name = typeof(T).ToString();
            gameObject.transform.localPosition = localPosition;
            gameObject.transform.parent = row.transform;
            gameObject.SendMessage("Init");
            return gameObject.GetComponent<T>();
        }

        public static T Create<T>() where T : DifficultObject
        {
            GameObject gameObject = Instantiate(LoadPrefab(typeof(T))) as GameObject;
            gameObject.name = typeof(T).ToString();
            gameObject.SendMessage("Init");
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Maps each supported type to its prefab path, e.g. Mine to "Difficults/Mine"; any other
        /// type, DifficultObject itself included, yields null.
        /// </summary>
        public static GameObject LoadPrefab(Type objType)
        {
            string path = string.Empty;
            if (objType == typeof(TriangleTrampoline))
                path = "TriangleTrampoline";
            else if (objType == typeof(SteelBall))
                path = "SteelBall";
            else if (objType == typeof(Spikes))
                path = "Spikes";
            else if (objType == typeof(RectTrampoline))
                path = "RectTrampoline";
            else if (objType == typeof(Mine))
                path = "Mine";
            else if (objType == typeof(CoreCannon))
                path = "CoreCannon";
            else if (objType == typeof(LockBall))
                path = "LockBall";
            else if (objType == typeof(RoboBall))
                path = "RoboBall";
            else
                return null;


            return Resources.Load(PREFABS_DIR + path) as GameObject;
        }

    }
}
