/*
 * Base behaviour for board pieces: each physics step it moves a falling piece and runs a bounce,
 * and it holds the chain logic that drops pieces with no link to an object parented under Row0.
 * After removing pieces, code fills burgersToDestroy and calls CheckForFallenBurgerObjects. That
 * method flood-fills outward from each neighbour of the removed pieces and makes each chain that
 * never reaches Row0 fall with a shared score. The four lists and canHold are instance state
 * shared by those methods, and ClearArrays replaces them after every check. Bonus effects remove a
 * piece through DestroyBy, which pools or destroys it a frame after its effect clip ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace BurgerGameObjects
{
      public abstract class BurgersGameObject: MonoBehaviour, Identified 
    {
        public const float WIDTH = 58f;
        public const float HEIGHT = 49f;
        public const float DETECT_RADIUS = 30f;
     
        /// <summary>
        /// Distance a bounce travels out before returning; ProcessBouncing also tests the rounded
        /// distance against the literal 10.0, so the two go together.
        /// </summary>
        public const float BOUNCE_FORCE = 10f;
 
        /// <summary>
        /// Component types a bonus blast may destroy outright; IsDestroyableByBonus looks for any
        /// of them on the piece.
        /// </summary>
        public System.Type[] destroyableByBonus = { typeof(Spikes), typeof(Mine) };
        private const float STD_FALL_SPEED = 100f;
        /// <summary>
        /// Added to FALL_SPEED once per physics step while falling, so a piece starting at 100
        /// moves at 130 after ten steps.
        /// </summary>
        private const float ACCELERATION = 3f;
        /// <summary>
        /// Shared with ChainBurgerObjects: set false before each chain walk and set true when the
        /// walk meets a piece under Row0; still false afterwards means the chain falls.
        /// </summary>
        private bool canHold = true;

        public Vector3 direction = Vector3.down;

        #region Bounce
        public bool isBouncing;
        public bool revert;
        private Vector3 nativePosition;
        private Vector3 bounceTo;
        private float startBouncingTime;
        #endregion

        #region Falling
        public bool isFall;
        public int scorePerFall;
        /// <summary>
        /// Current fall speed in units per second, seeded by Fall between 80 and 150 and raised by
        /// ACCELERATION each step.
        /// </summary>
        public float FALL_SPEED;
        #endregion

        /// <summary>
        /// Static, so one landing height for all pieces; a falling piece whose y is at or below it
        /// lands.
        /// </summary>
        public static float GROUND = 100f;
        /// <summary>
        /// Pieces removed in the current move; callers fill it before CheckForFallenBurgerObjects,
        /// and chain walks never pass through them.
        /// </summary>
        public List<BurgersGameObject> burgersToDestroy = new List<BurgersGameObject>();
        protected List<BurgersGameObject> chainedBurgersObjects = new List<BurgersGameObject>();
        protected List<BurgersGameObject> neighborhoodBurgerObjects = new List<BurgersGameObject>();
        protected List<BurgersGameObject> checkedBurgersObjects = new List<BurgersGameObject>();		

        protected abstract int objectId { get; set; }
    
        public virtual int GetId()
        {
            return objectId;
        }
        protected void FixedUpdate()
        {
            ProcessFalling();
            ProcessBouncing();
        }

        protected void OnTriggerEnter(Collider collider)
        {
            if (collider.transform.name == "heavy_ball" && gameObject.transform.tag != "coreCannon")                 
            {
                // The cast is on this object's own component, so the first branch runs when this
                // piece is itself a Throwable.
                Throwable thrown = GetComponent<BurgersGameObject>() as Throwable;
                if (thrown != null)
                {
                    SoundManager.SetSound(18, false);
                    if (thrown.isThrowing)
                    {
                        thrown.OnThrowEnd();
                    }
                    thrown.isAttaching = false;
                    isBouncing = false;
                    // A colour piece not mid-bounce is marked removed, pooled and its loose
                    // neighbours checked; a bonus piece is destroyed instead.
                    if (thrown.gameObject.GetComponent<ColorBurger>()!= null && !thrown.gameObject.GetComponent<ColorBurger>().isBouncing) 
                    {
                        burgersToDestroy.Add(thrown.gameObject.GetComponent<BurgersGameObject>());
                        ColorBurger.ToPool(thrown.gameObject.GetComponent<ColorBurger>());
                        CheckForFallenBurgerObjects();   

                    }
                    else
                        if (thrown.gameObject.GetComponent<BonusObject>() != null)
                        {
                            Destroy(thrown.gameObject);
                        }
                    GameRules.nextTurn();
                }
                else
                {
                    // Any other piece hit by the heavy ball is destroyed, with no turn change.
                    Destroy(gameObject);
                }
            }
        }

        /// <summary>
        /// The parameter shadows the direction field, which stays unchanged; only x and y count, so
        /// (3, 4, 5) gives a target offset of (6, 8, 0).
        /// </summary>
        public void Bounce(Vector3 direction)
        {
            isBouncing = true;
            nativePosition = transform.position;
            bounceTo = nativePosition + new Vector3(direction.x, direction.y, 0).normalized * BOUNCE_FORCE;
            startBouncingTime = Time.time;
        }

        /// <summary>
        /// Two legs of 0.1 s each: out to bounceTo with the cannon locked, then back to
        /// nativePosition, where the cannon is unlocked and bounce state reset.
        /// </summary>
        public void ProcessBouncing()
        {
            if (!isBouncing)
                return;
            if (!revert)
            {
                // Lerp clamps t at 1, so after 0.1 s the piece sits exactly on bounceTo and the
                // equality test below succeeds.
                transform.position = Vector3.Lerp(nativePosition, bounceTo, (Time.time - startBouncingTime) / 0.1f);
                if (!Cannon.shootBlocked)
                {
                    Cannon.Lock();
                }
                // The piece turns back once it is 10 units out.
                if (transform.position == bounceTo || Math.Round(Vector3.Distance(nativePosition, transform.position),1) == 10.0)
                {
                    revert = true;

                    startBouncingTime = Time.time;
                }
               
            }
            else
            {
                transform.position = Vector3.Lerp(bounceTo, nativePosition, (Time.time - startBouncingTime) / 0.1f);
                if (transform.position == nativePosition)
                {                                       
                    Cannon.UnLock();

                    nativePosition = Vector3.zero;
                    bounceTo = Vector3.zero;
                    isBouncing = false;
                    revert = false;
                }
            }
        }

        protected void Activate()
        {
        }

        private void ProcessFalling()
        {
            if (isFall)
            {
                if (transform.position.y > GROUND)
                {
                    // Inside FixedUpdate, Time.deltaTime is the fixed step length, so each step
                    // moves FALL_SPEED times that step.
                    transform.position += direction * FALL_SPEED * Time.deltaTime;
                    FALL_SPEED += ACCELERATION;
                }
                else
                {

                    // On landing a colour piece shows its blow and score effects, updates the
                    // counter and UI and returns to the pool; any other piece is destroyed.
                    isFall = false;
                    if (gameObject.GetComponent<ColorBurger>() != null)
                    {
                        ColorBurger thisColorBurger = gameObject.GetComponent<ColorBurger>();
                        thisColorBurger.CreateFallingBlow();
                        thisColorBurger.CreateScoreEffect(scorePerFall,0.4f);
                        GameRules.instance.UpdateCounter(thisColorBurger.objectType);
                        GameRules.UpdateUI();
                        ColorBurger.ToPool(thisColorBurger);
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Picks one sound by how many pieces fell, testing from the highest threshold down; 12
        /// pieces pass the "more than 10" test, and a count of 1 or less plays nothing.
        /// </summary>
        public void PlayFallenSound(int count) 
        {
            if (count > 30)
            {
                SoundManager.SetSound(48, false);
            }
            else
            if (count > 25)
            {
                SoundManager.SetSound(47, false);
            }
            else
            if (count > 20)
            {
                SoundManager.SetSound(46, false);
            }
            else
            if (count > 15)
            {
                SoundManager.SetSound(45, false);
            }
            else
            if (count > 10)
            {
                SoundManager.SetSound(44, false);
            }
            else
            if (count > 5)
            {
                SoundManager.SetSound(43, false);
            }
            else
            if (count > 1)
            {
                SoundManager.SetSound(42, false);
            }
        }

        /// <summary>
        /// Starts the piece falling; ProcessFalling takes over on the next physics step.
        /// </summary>
        protected void Fall(int score)
        { 
            scorePerFall = score;
            // With its collider off, later OverlapSphere searches and triggers ignore the piece.
            gameObject.collider.enabled = false;
            gameObject.transform.parent = null;
            isFall = true;
            // Random sideways drift between -0.2 and 0.2 spreads falling pieces apart.
            direction += new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 0, 0);
            FALL_SPEED = UnityEngine.Random.Range(0.8f, 1.5f) * STD_FALL_SPEED;
        }

        /// <summary>
        /// Flood-fills a chain from each neighbour of burgersToDestroy not yet reached; a chain
        /// that never reaches Row0 falls, each member scoring and key holders releasing their key
        /// first.
        /// </summary>
        protected void CheckForFallenBurgerObjects()
        {
            checkedBurgersObjects = new List<BurgersGameObject>();
            neighborhoodBurgerObjects = getNeighborhoods(burgersToDestroy);
            foreach (var neighborObj in neighborhoodBurgerObjects)
            {
                // ChainBurgerObjects marks reached neighbours in checkedBurgersObjects, so a
                // neighbour already in an earlier chain starts no second walk.
                if (checkedBurgersObjects.Contains(neighborObj))
                {
                    continue;
                }
                checkedBurgersObjects.Add(neighborObj);
                chainedBurgersObjects = new List<BurgersGameObject>();
                canHold = false;
                ChainBurgerObjects(neighborObj);

                if (!canHold)
                {
                    // The chain's total is split with integer division; if CalculateScoreForFallen
                    // gave 100 for 3 pieces, each scores 33.
                    int score = GameController.CalculateScoreForFallen(chainedBurgersObjects.Count) / chainedBurgersObjects.Count;
                    foreach (var obj in chainedBurgersObjects)
                    {
                        if (obj != null)
                        {
                            if (obj.GetComponent<ColorBurger>() != null && obj.GetComponent<ColorBurger>().containsKey)
                            {
                                obj.GetComponent<ColorBurger>().OnKeyBallDestroyed();
                            }
                            obj.transform.parent = null;                           
                            obj.Fall(score);
                        }
                    }
                    PlayFallenSound(chainedBurgersObjects.Count);
                    chainedBurgersObjects.Clear();
                }
            }
            ClearArrays();
        }

        protected void ClearArrays()
        {
            burgersToDestroy = new List<BurgersGameObject>();
            chainedBurgersObjects = new List<BurgersGameObject>();
            neighborhoodBurgerObjects = new List<BurgersGameObject>();
            checkedBurgersObjects = new List<BurgersGameObject>();
        }
    
        /// <summary>
        /// Collects each piece within DETECT_RADIUS of any removed piece, excluding removed pieces
        /// themselves and duplicates.
        /// </summary>
        protected List<BurgersGameObject> getNeighborhoods(List<BurgersGameObject> destroyedObjects)
        {
            List<BurgersGameObject> neighborhoodObj = new List<BurgersGameObject>();
            foreach (BurgersGameObject dest in destroyedObjects)
            {
                Collider[] cols = Physics.OverlapSphere(dest.transform.position, DETECT_RADIUS);
                foreach (Collider col in cols)
                {
                    if (col.GetComponent<BurgersGameObject>() != null &&
                        !destroyedObjects.Contains(col.GetComponent<BurgersGameObject>()) &&
                        !neighborhoodObj.Contains(col.GetComponent<BurgersGameObject>()))
                        neighborhoodObj.Add(col.GetComponent<BurgersGameObject>());
                }
            }
            return neighborhoodObj; 
        }

        /// <summary>
        /// Depth-first walk over pieces within DETECT_RADIUS of dest, adding each new one to
        /// chainedBurgersObjects and recursing; pieces in burgersToDestroy are skipped.
        /// </summary>
        protected void ChainBurgerObjects(BurgersGameObject dest)
        {
            Collider[] cols = Physics.OverlapSphere(dest.transform.position, DETECT_RADIUS);
            foreach (Collider col in cols)
            {
                if (burgersToDestroy == null)
                {
                    burgersToDestroy = new List<BurgersGameObject>();
                }
                if (!chainedBurgersObjects.Contains(col.GetComponent<BurgersGameObject>()) && !burgersToDestroy.Contains(col.GetComponent<BurgersGameObject>()) &&
                   col.GetComponent<BurgersGameObject>() != null)
                {

                    // Touching a piece parented under Row0 means the chain is held: canHold turns
                    // true and this level's scan stops, though callers further up the recursion
                    // keep scanning.
                    if (col.transform.parent.name == "Row0")
                    {
                        canHold = true;
                        break;
                    }
                    if (neighborhoodBurgerObjects.Contains(col.GetComponent<BurgersGameObject>()))
                    {
                        checkedBurgersObjects.Add(col.GetComponent<BurgersGameObject>());
                    }

                    chainedBurgersObjects.Add(col.GetComponent<BurgersGameObject>());
                    ChainBurgerObjects(col.GetComponent<BurgersGameObject>());
                }
            }
        }

        /// <summary>
        /// True when the piece carries any component type listed in destroyableByBonus.
        /// </summary>
        public bool IsDestroyableByBonus()
        {
            foreach (System.Type _type in destroyableByBonus)
            {
                if (GetComponent(_type) != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Plays a bonus effect on a child object, then removes the piece a frame after the clip
        /// completes; only KETCHUP and SPRITE pick a clip, other types leave effectClip null.
        /// </summary>
        public void DestroyBy(BonusObject.ObjectType objType)
        {
            tk2dSpriteAnimationClip effectClip = null;
            tk2dSpriteCollectionData effectCollectionData = GameResources.effectsCollectionData;
            GameObject effectObj = new GameObject("effect...");
            effectObj.transform.position = transform.position - new Vector3(0,0,1);
            effectObj.transform.parent = transform;
            tk2dSprite effectSprite = effectObj.AddComponent<tk2dSprite>();
            
            switch (objType)
            {
                case BonusObject.ObjectType.KETCHUP:
                    effectClip = GameResources.effectsAnimation.GetClipByName("KetchupClip");
                    break;
                case BonusObject.ObjectType.SPRITE:
                    effectClip = GameResources.effectsAnimation.GetClipByName("SpriteClip");
                    break;
            }

            effectSprite.SetSprite(effectCollectionData, 0);
            tk2dSpriteAnimator animator = tk2dSpriteAnimator.AddComponent(effectObj, GameResources.effectsAnimation,1);
            animator.AnimationCompleted = AnimationCompleteDelegate;
            animator.Play(effectClip);
        }

        void AnimationCompleteDelegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            // Unparenting keeps the effect alive when the piece is destroyed; the coroutine
            // destroys the effect itself at the end.
            animator.transform.parent = null;
            StartCoroutine(CheckAfterNextFrame(animator.gameObject));
        }

        /// <summary>
        /// Releases the key and queues pooling for a colour piece, or queues destruction otherwise;
        /// one frame later it carries these out, asks for a shift check and destroys the effect.
        /// </summary>
        private System.Collections.IEnumerator CheckAfterNextFrame(GameObject destroyAfter)
        {
            List<ColorBurger> toPoolBurgers = new List<ColorBurger>();
            List<BurgersGameObject> toDestroyBurgers = new List<BurgersGameObject>();

            ColorBurger colorBurger = GetComponent<ColorBurger>();
            if (colorBurger != null)
            {
                if (GetComponent<ColorBurger>().containsKey)
                {
                    GetComponent<ColorBurger>().OnKeyBallDestroyed();
                }
                toPoolBurgers.Add(GetComponent<ColorBurger>());
            }
            else
            {
                toDestroyBurgers.Add(gameObject.GetComponent<BurgersGameObject>());
            }

            yield return null;


            foreach (var toPoolBurger in toPoolBurgers)
            {
                ColorBurger.ToPool(toPoolBurger);
            }

            foreach (var burger in toDestroyBurgers)
            {
                // Destroy is deferred to the end of the frame, so the lines below still run.
                Destroy(burger.gameObject);
            }
            GameController.instance.CheckIsShiftNeeded();           
            Destroy(destroyAfter);

        }
    }
}
