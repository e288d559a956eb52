/*
 * Turns a colored chip that flies into it into a robo piece of the same color. Only a ColorBurger
 * still being thrown triggers it: the throw is ended and attaching cancelled. Activate then
 * removes the chip's physics, returns it to the pool, builds the robo from this object and passes
 * the turn.
 */
using UnityEngine;



namespace BurgerGameObjects
{
    public class RoboBall : DifficultObject
    {
        private ColorBurger.ObjectType color;

        public RoboBall()      {        }

        public void Init()
        {
            objectType = ObjectType.ROBO;
            base.Init();
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (collider.GetComponent<ColorBurger>() != null)
            {
                ColorBurger b = collider.GetComponent<ColorBurger>();
                if (b.isThrowing)
                {
                    b.OnThrowEnd();
                    b.isAttaching = false;
                    Activate(b);
                }
            }
        }
        public void Activate(Throwable agent)
        {            
            SoundManager.SetSound(38, false);
            ColorBurger chip = agent.gameObject.GetComponent<ColorBurger>();
            if (chip != null)
            {
                // The rigidbody is destroyed before pooling, and the chip's color is read
                // afterwards for ConstructRobo.
                Destroy(chip.rigidbody);
                ColorBurger.ToPool(chip);
                ColorBurger.ConstructRobo(gameObject, chip.objectType);
            }
            // The turn passes even when the agent has no ColorBurger and nothing is built.
            GameRules.nextTurn();
        }
    }
}
