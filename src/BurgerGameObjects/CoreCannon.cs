/*
 * Sets up the core cannon obstacle: Init records its type, giving objectId 200, and starts its
 * heavy_ball_move animation at normalized time timeOffset, e.g. 0.5 for halfway.
 */
using UnityEngine;

namespace BurgerGameObjects
{
    public class CoreCannon : DifficultObject

    {

        public static float WALL_OFFSET = 0 ;

        public float timeOffset;
        public GameObject core;



        public void Init()
        {

            objectType = ObjectType.CORE_CANNON;

            core.animation["heavy_ball_move"].normalizedTime = timeOffset;
            
            base.Init();
        }
    }
}
