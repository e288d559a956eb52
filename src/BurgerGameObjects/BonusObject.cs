using System.Collections.Generic;
using UnityEngine;

namespace BurgerGameObjects
{
    /// <summary>
    /// Base of the bonus pieces: each lies on the board or is shot from the cannon; a shot bonus
    /// flies like a colour burger and reflects off walls and trampolines, but activates on the
    /// first piece it hits instead of attaching.
    /// </summary>
    public abstract class BonusObject : BurgersGameObject, Throwable
    {
        public enum ObjectType
        {
            PIZZA = 100,
            SPRITE = 101,
            HOT_BURGER = 102,
            KETCHUP = 103
        }

        private const string PREFABS_DIR = "Bonuses/";

        protected override int objectId { get; set; }
        public ObjectType objectType;

        public bool isThrowing { get; set; }
        public bool isInReflectionProcess { get; set; }
        public bool isAttaching { get; set; }
        public Vector3 throwDir { get; set; }

        protected void Init()
        {
            objectId = (int)objectType;
        }

        /// <summary>
        /// The prefab is Resources/Bonuses/ plus the type name; Init is sent so the subclass's own
        /// Init sets its objectType.
        /// </summary>
        public static T Create<T>() where T : BonusObject
        {
            GameObject gameObject = Instantiate(Resources.Load(PREFABS_DIR + typeof(T).Name)) as GameObject;
            gameObject.name = typeof(T).ToString();
            gameObject.SendMessage("Init");
            return gameObject.GetComponent<T>();
        }

        public static T Create<T>(Vector3 localPosition, ChipRow row) where T : BonusObject
        {
            T bonus = Create<T>();
            bonus.transform.parent = row.transform;
            bonus.transform.localPosition = localPosition;
            return bonus;
        }

        public static bool ContainsAtAllDifficults(List<Collider> colliders)
        {
            foreach (Collider c in colliders)
            {
                if (c.GetComponent<DifficultObject>() != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An activated bonus no longer flies.
        /// </summary>
        public new virtual void Activate()
        {
            isThrowing = false;
            if (rigidbody != null)
            {
                Destroy(rigidbody);
            }
        }

        public void Reflect(Vector3 inNormal)
        {
            throwDir = Vector3.Reflect(throwDir, inNormal);
        }

        public void Throw(Vector3 throwDirection)
        {
            transform.parent = null;
            collider.enabled = true;
            throwDir = throwDirection;
            Cannon.Lock();
            isThrowing = true;
            Rigidbody body = gameObject.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.isKinematic = true;
        }

        public void OnThrowEnd()
        {
            isThrowing = false;
            Cannon.instance.NextThrowable();
            Cannon.UnLock();
        }

        void FixedUpdate()
        {
            base.FixedUpdate();
            if (isThrowing)
            {
                ProcessThrowingStep();
            }
        }

        /// <summary>
        /// Leaving the field above or below ends the turn with no effect.
        /// </summary>
        void ProcessThrowingStep()
        {
            rigidbody.MovePosition(transform.position + throwDir * Cannon.AMMO_SPEED * Time.fixedDeltaTime);
            if (transform.position.y < GROUND || transform.position.y > 10000)
            {
                GameRules.nextTurn();
                OnThrowEnd();
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Walls and trampolines reflect the bonus themselves, and spikes eat it.
        /// </summary>
        void OnTriggerEnter(Collider collider)
        {
            base.OnTriggerEnter(collider);
            BurgersGameObject burger = collider.GetComponent<BurgersGameObject>();
            if (isThrowing && burger != null && !(burger is Reflectable) && burger.GetComponent<Spikes>() == null)
            {
                Hit(burger);
            }
        }

        /// <summary>
        /// The bonus takes the slot a colour burger would take beside the target, and acts from there.
        /// </summary>
        protected virtual void Hit(BurgersGameObject target)
        {
            PositionData slot = PositionFinder.FindPosition(this, target);
            if (slot.row != null)
                transform.position = slot.row.transform.position + slot.localPosition;
            OnThrowEnd();
            Activate();
        }
    }
}
