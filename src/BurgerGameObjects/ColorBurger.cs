/*
 * Implements the colored ball. It is the pooled piece the cannon fires: it flies, lands in a row,
 * and clears groups of three or more touching balls of its color. A throw runs Throw, then one
 * ProcessThrowingStep per FixedUpdate until OnTriggerEnter or the height bounds end the flight. A
 * landing hands off to TakeTheStand and ProcessAttachAnimation, whose snap calls Activate to
 * flood-fill same-colored neighbours and start DestroyBalls on the game controller. Removed balls
 * go to the static colorBurgerPool and return through Create, while fade and blow effects share a
 * second static queue. Throw locks the cannon and only OnThrowEnd unlocks it, and each path that
 * ends a flight calls OnThrowEnd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

namespace BurgerGameObjects
{
    public class ColorBurger : BurgersGameObject, Throwable
    {
        /// <summary>
        /// Color values RED to YELLOW are 0 to 3, the range the random generators draw from;
        /// NO_COLOR sits apart at 49 and is skipped by getAllExistsColors.
        /// </summary>
        public enum ObjectType
        {
            RED = 0,
            GREEN,
            BLUE,
            YELLOW,
            NO_COLOR = 49,

        }
        /// <summary>
        /// Offset that separates key-carrying ids from the plain color ids 0 to 3 and 49.
        /// </summary>
        public const int HAS_KEY_OFFSET = 50;
        protected override int objectId { get; set; }
        /// <summary>
        /// Color of this ball; UpdateColor brings objectId and the sprite in line with it.
        /// </summary>
        public ObjectType objectType;
        /// <summary>
        /// True while a key shell rides on this ball; ToPool hands the key out through
        /// OnKeyBallDestroyed, which clears the flag, so balls come out of ToPool with it false.
        /// </summary>
        public bool containsKey;

        /// <summary>
        /// Shared stack of inactive balls: ToPool appends and Create takes from the end, so the
        /// last ball pooled is the first reused; ResetPool clears their leftover lists.
        /// </summary>
        public static ArrayList colorBurgerPool = new ArrayList();

        /// <summary>
        /// Set by Throw and cleared by OnThrowEnd, TakeTheStand and ToPool; FixedUpdate advances
        /// the flight only while it is true, and OnTriggerEnter ignores contacts otherwise.
        /// </summary>
        public bool isThrowing { get; set; }
        public bool isInReflectionProcess { get; set; }
        /// <summary>
        /// True from TakeTheStand until the attach animation snaps the ball into its slot or finds
        /// its rigidbody gone.
        /// </summary>
        public bool isAttaching { get; set; }
        /// <summary>
        /// Flight direction; each fixed step moves the ball along it, scaled by Cannon.AMMO_SPEED
        /// and the fixed time step, and Reflect mirrors it.
        /// </summary>
        public Vector3 throwDir { get; set; }

        /// <summary>
        /// Neighbours pushed by BounceBalls on landing; the attach animation does not snap while
        /// any of them still reports isBouncing.
        /// </summary>
        public List<BurgersGameObject> bouncingBurgers = new List<BurgersGameObject>();
        /// <summary>
        /// Target row and local offset for the attach animation, set by TakeTheStand and replaced
        /// with a new PositionData after the snap.
        /// </summary>
        private PositionData attachedPositionData;


        /// <summary>
        /// Inactive effect objects shared by all balls, created lazily by CreateFadeOutEffect or
        /// CreateFallingBlow and refilled by EffectToPool when an effect's animation completes.
        /// </summary>
        public static Queue<GameObject> fadeOutEffects;
        /// <summary>
        /// Parent for pooled effects, also created lazily before any effect plays; EffectToPool
        /// relies on it already existing.
        /// </summary>
        public static GameObject fadeOutEffectsContainer;



        /// <summary>
        /// Mirrors throwDir about the given surface normal, e.g. direction (1, 1, 0) against normal
        /// (-1, 0, 0) becomes (-1, 1, 0); its length is kept for a unit normal.
        /// </summary>
        public void Reflect(Vector3 inNormal)
        {
            throwDir = Vector3.Reflect(throwDir, inNormal);
        }

        /// <summary>
        /// Starts a flight: detaches the ball from the cannon, locks the cannon until OnThrowEnd,
        /// sets the sphere radius to 21 for the flight (OnThrowEnd puts back 30) and adds the
        /// kinematic rigidbody that MovePosition drives.
        /// </summary>
        public void Throw(Vector3 throwDirection)
        {
            transform.parent = null;
            collider.enabled = true;
            throwDir = throwDirection;
            Cannon.Lock();
            isThrowing = true;
            gameObject.GetComponent<SphereCollider>().radius = 21;
            AddRigidbody();

        }

        /// <summary>
        /// Ends a flight: restores radius 30, asks the cannon for its next throwable and unlocks
        /// it; the rigidbody is left to the landing or pooling path.
        /// </summary>
        public void OnThrowEnd()
        {
            isThrowing = false;
            gameObject.GetComponent<SphereCollider>().radius = 30;
            Cannon.instance.NextThrowable();
            Cannon.UnLock();
        }

        /// <summary>
        /// Called from FixedUpdate on each step of a flight; rigidbody.MovePosition moves the ball
        /// by throwDir times AMMO_SPEED times the fixed time step.
        /// </summary>
        public void ProcessThrowingStep()
        {
            rigidbody.MovePosition(transform.position + throwDir * Cannon.AMMO_SPEED * Time.fixedDeltaTime);

            // A ball that leaves the field below GROUND or above 10000 units is lost: it shows the
            // fall effect, returns to the pool, ends the throw and passes the turn. The rigidbody
            // is removed before pooling, so a reused ball starts as a trigger without physics.
            if (transform.position.y < GROUND || transform.position.y > 10000)
            {
                CreateFallingBlow();
                 RemoveRigidbody();
                 ToPool(this);
                OnThrowEnd();
                GameRules.nextTurn();

            }
        }

        /// <summary>
        /// Decides what a flying ball does on contact. Hitting a ColorBurger, SteelBall or LockBall
        /// parks it in a row slot, a bonus is triggered and the ball pooled, other difficult
        /// objects end the flight, and Reflectable ones leave it flying.
        /// </summary>
        void OnTriggerEnter(Collider collider)
        {
            // The base contact handling runs first, so it applies to resting balls as well as
            // flying ones.
            base.OnTriggerEnter(collider);


            if (!isThrowing)
            {
                return;
            }

            BurgersGameObject burger = collider.GetComponent<BurgersGameObject>();
            if (burger == null)
            {
                return;
            }

            // Difficult objects other than locks, steel, spikes and robo balls end the throw here:
            // Reflectable ones return with the flight still running, a core cannon or a mine
            // consumes the ball and rechecks the rules, and OnThrowEnd follows.
            if (burger.GetComponent<DifficultObject>() != null
                && burger.GetComponent<LockBall>() == null
                && burger.GetComponent<SteelBall>() == null
                && burger.GetComponent<Spikes>() == null
                && burger.GetComponent<RoboBall>() == null
                )
            {

                if (burger is Reflectable)
                {
                    return;
                }


                // The core cannon is recognised by its tag, not by a component.
                if (burger.gameObject.tag == "coreCannon")
                {
                    SoundManager.SetSound(18);

                    ToPool(this);
                    GameRules.CheckRules();
                }
                if (burger.GetComponent<Mine>() != null)
                {
                    ToPool(this);
                    burger.GetComponent<Mine>().Activate();
                    GameRules.CheckRules();
                }
                OnThrowEnd();
            }

            if (burger.GetComponent<BonusObject>() != null)
            {
                ToPool(this);

                burger.GetComponent<BonusObject>().Activate();

                OnThrowEnd();
                return;
            }

            // Any settled ball or lock is a landing point: PositionFinder picks the slot next to
            // the hit object, neighbours are pushed only while the field is not shifting, and
            // TakeTheStand starts the attach animation.
            if (burger.GetComponent<ColorBurger>() != null || burger.GetComponent<SteelBall>() != null || burger.GetComponent<LockBall>() != null)
            {

                PositionData positionData = PositionFinder.FindPosition(this, burger);

                if(GameController.shifting == false){
                    BounceBalls();
                }

                if (positionData.row == null)
                {
                    Debug.LogError("row is null");
                }

                TakeTheStand(positionData);
                OnThrowEnd();
            }


        }

        /// <summary>
        /// Pushes each BurgersGameObject within DETECT_RADIUS, except this ball, away from the
        /// landing point and records it so the attach animation can wait for it to settle; the list
        /// is replaced on each landing, not appended to.
        /// </summary>
        void BounceBalls()
        {
            bouncingBurgers = new List<BurgersGameObject>();
            foreach (Collider c in Physics.OverlapSphere(transform.position, DETECT_RADIUS))
            {
                BurgersGameObject burgerGameObject = c.gameObject.GetComponent<BurgersGameObject>();


                if (burgerGameObject != null && burgerGameObject != this)
                {
                    bouncingBurgers.Add(burgerGameObject);
                    burgerGameObject.Bounce(burgerGameObject.transform.position - transform.position);

                }
            }
        }

        /// <summary>
        /// Returns true as soon as one recorded neighbour is still bouncing; an empty list gives
        /// false, so a landing with no neighbours snaps without waiting.
        /// </summary>
        bool IsAtLeastOneBallBouncing()
        {
            foreach (BurgersGameObject loopBurgersGameObject in bouncingBurgers)
            {
                if (loopBurgersGameObject.isBouncing)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Eases the ball toward its slot, each fixed step covering half the remaining distance: a
        /// ball 40 units away moves 20, then 10, then 5 and so on. Once it is close enough and no
        /// pushed neighbour bounces, it fixes the local position, runs Activate to look for matches
        /// and removes the rigidbody.
        /// </summary>
        void ProcessAttachAnimation()
        {
            if (isAttaching)
            {

                // Without a rigidbody there is nothing to move, so the attach is abandoned with no
                // snap and no Activate.
                if(rigidbody == null)
                {
                    isAttaching = false;
                    return;
                }
                
                rigidbody.MovePosition(Vector3.Lerp(transform.position, (attachedPositionData.row.transform.position + attachedPositionData.localPosition), 0.5f));

                // Only x is compared: the ball's x is rounded and the slot's x truncated, so with
                // a slot at x 120 the snap happens once the ball's x lies between 119.5 and 120.5.
                if (Mathf.RoundToInt(transform.position.x) == (int)(attachedPositionData.row.transform.position.x + attachedPositionData.localPosition.x) && !(IsAtLeastOneBallBouncing()))
                {
                    // Setting the exact local position removes the leftover distance that halving
                    // never closes.
                    transform.localPosition = attachedPositionData.localPosition;
                    isAttaching = false;
                    Activate();
                    attachedPositionData = new PositionData();
                    RemoveRigidbody();

                }

            }
        }

        /// <summary>
        /// Parents the ball to the target row and hands over to ProcessAttachAnimation; clearing
        /// isThrowing stops the flight movement and makes later contacts ignored.
        /// </summary>
        void TakeTheStand(PositionData positionData)
        {
            SoundManager.SetSound(26);
            isThrowing = false;
            transform.parent = positionData.row.transform;
            attachedPositionData = positionData;
            isAttaching = true;
            return;
        }

        /// <summary>
        /// The flight and attach phases do not overlap, because TakeTheStand clears isThrowing when
        /// it sets isAttaching.
        /// </summary>
        void FixedUpdate()
        {
            base.FixedUpdate();

            if (isThrowing)
            {
                ProcessThrowingStep();
            }
            ProcessAttachAnimation();

        }

        /// <summary>
        /// Makes the collider solid and ensures a kinematic rigidbody without gravity for
        /// MovePosition; the final constraints value freezes position on all three axes.
        /// </summary>
        public void AddRigidbody()
        {
            collider.isTrigger = false;
            if (gameObject.rigidbody == null)
            {
                gameObject.AddComponent<Rigidbody>();
            }


            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
            rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
        }

        /// <summary>
        /// Reverses AddRigidbody: destroys the rigidbody if present and makes the collider a
        /// trigger again, the state that resting and pooled balls use.
        /// </summary>
        public void RemoveRigidbody()
        {
            if (gameObject.rigidbody != null)
            {
                Destroy(gameObject.rigidbody);
            }


            collider.isTrigger = true;
        }


        //set offset if container object (bonus, key)
        public void Init(){

            // objectId is the color value plus HAS_KEY_OFFSET for a key ball, e.g. GREEN with a
            // key gives 1 + 50 = 51.
            int offset = 0;

            if(containsKey){
                offset = HAS_KEY_OFFSET;
            }

            objectId = (int)objectType + offset;

        }

    


        /// <summary>
        /// Returns a ball of the given color at localPos in row, reusing the most recently pooled
        /// ball when there is one and otherwise instantiating the prefab. Both paths make the
        /// collider a trigger and call UpdateColor, which also recomputes objectId from objectType
        /// and containsKey.
        /// </summary>
        public static ColorBurger Create(Vector3 localPos, Transform row, ObjectType color)
        {

            ColorBurger burger = null;

            if (colorBurgerPool.Count != 0)
            {
                burger = (ColorBurger)(colorBurgerPool[colorBurgerPool.Count - 1]);

               
                // A reused ball keeps its other state, so flags and collider settings that pooling
                // or flight changed are reset here; the object is reactivated only after it is
                // placed and colored.
                burger.isFall = false;
                burger.enabled = true;
                colorBurgerPool.RemoveAt(colorBurgerPool.Count - 1);
                burger.transform.parent = row.transform;
                burger.transform.localPosition = localPos;
                burger.objectType = color;
                burger.GetComponent<SphereCollider>().enabled = true;
                burger.collider.isTrigger = true;
                burger.UpdateColor();
                burger.gameObject.SetActive(true);
                
                
            }
            else
            {
                // The prefab is loaded from Resources on each call that instantiates; the fresh
                // ball gets its tag and name here.
                GameObject ballObj = Instantiate(LoadPrefab()) as GameObject;
                ballObj.transform.tag = "colorBall";
                ballObj.name = "ColorBurger";
                ballObj.transform.parent = row.transform;
                ballObj.transform.localPosition = localPos;
                burger = ballObj.GetComponent<ColorBurger>();
                burger.objectType = color;
                burger.collider.isTrigger = true;
                burger.UpdateColor();                           
            }


            return burger;
        }


        /// <summary>
        /// Converts an existing object, as LockBall.Unlock does, into a color ball in place: its
        /// BurgersGameObject component and any sprite animator are destroyed, its sprite becomes
        /// the lower-case color name from the chips collection, e.g. "green", and a new ColorBurger
        /// is added and colored.
        /// </summary>
        public static GameObject ConstructBurger(GameObject ballObj, ObjectType color)
        {
            if (ballObj.GetComponent<BurgersGameObject>() != null)
            {
                Destroy(ballObj.GetComponent<BurgersGameObject>());
            }
            ballObj.name = "ColorBurger";
            ballObj.GetComponent<tk2dSprite>().SetSprite(GameResources.colorChipsCollectionData, color.ToString().ToLower());

            if (ballObj.GetComponent<tk2dSpriteAnimator>() != null)
            {
                Destroy(ballObj.GetComponent<tk2dSpriteAnimator>());
            }

            ballObj.collider.enabled = true;
            ballObj.AddComponent<ColorBurger>();
            ballObj.GetComponent<ColorBurger>().objectType = color;
            ballObj.GetComponent<ColorBurger>().UpdateColor();
            return ballObj;
        }

        /// <summary>
        /// Same in-place conversion, but with the color's "_active" sprite, e.g. "red_active", and
        /// the name RoboBall; it calls Init instead of UpdateColor, so objectId is set while that
        /// sprite is kept.
        /// </summary>
        public static GameObject ConstructRobo(GameObject ballObj, ObjectType color)
        {
            if (ballObj.GetComponent<BurgersGameObject>() != null)
            {
                Destroy(ballObj.GetComponent<BurgersGameObject>());
            }

            ballObj.name = "RoboBall";
            ballObj.GetComponent<tk2dSprite>().SetSprite(GameResources.colorChipsCollectionData, color.ToString().ToLower() + "_active");

            if (ballObj.GetComponent<tk2dSpriteAnimator>() != null)
            {
                Destroy(ballObj.GetComponent<tk2dSpriteAnimator>());
            }

            ballObj.collider.enabled = true;
            ballObj.AddComponent<ColorBurger>();
            ballObj.GetComponent<ColorBurger>().objectType = color;
            ballObj.GetComponent<ColorBurger>().Init();
            return ballObj;
        }

        /// <summary>
        /// Picks RED, GREEN, BLUE or YELLOW uniformly: the integer Range(0, 4) excludes 4, and the
        /// loop maps the number to the enum member with that value. The BLUE fallback is never
        /// reached for 0 to 3.
        /// </summary>
        public static ObjectType GenerateBurgerColor()
        {
            int indexOfRandEnum = 0;

            indexOfRandEnum = UnityEngine.Random.Range(0, 4);

            foreach (ObjectType t in Enum.GetValues(typeof(ObjectType)))
            {
                if ((int)t == indexOfRandEnum)
                {
                    return t;
                }
            }

            return ObjectType.BLUE;
        }


        /// <summary>
        /// Like GenerateBurgerColor, but redraws until the number differs from value, e.g. value 2
        /// (BLUE) yields RED, GREEN or YELLOW; a value outside 0 to 3, such as NO_COLOR's 49, never
        /// forces a redraw.
        /// </summary>
        public static ObjectType GenerateBurgerColorExcept(int value)
        {
            int indexOfRandEnum = 0;

            indexOfRandEnum = UnityEngine.Random.Range(0, 4);

            while (indexOfRandEnum == value)
            {
                indexOfRandEnum = UnityEngine.Random.Range(0, 4);
            }

            foreach (ObjectType t in Enum.GetValues(typeof(ObjectType)))
            {
                if ((int)t == indexOfRandEnum)
                {
                    return t;
                }
            }

            return ObjectType.BLUE;
        }

        /// <summary>
        /// Loads the ColorBurger prefab from Resources; the cast gives null if the asset is
        /// missing.
        /// </summary>
        public static GameObject LoadPrefab()
        {           
            return Resources.Load("ColorBurger") as GameObject;
        }

        /// <summary>
        /// Recomputes objectId, sets the sprite named after the color in lower case, e.g. "blue",
        /// from the sprite's current collection, and refreshes the key shell when the ball has any
        /// child.
        /// </summary>
        public void UpdateColor()
        {
            Init();
            GetComponent<tk2dSprite>().SetSprite(objectType.ToString().ToLower());

            //update chip shell
            if (transform.childCount > 0)
            {
                Key.UpdateShell(this);
            }
        }



        /// <summary>
        /// Clears the leftover match lists, bounce lists and fall score of each pooled ball; the
        /// balls stay in the pool.
        /// </summary>
        public static void ResetPool()
        {
            foreach (ColorBurger b in colorBurgerPool)
            {
                b.burgersToDestroy.Clear();
                b.bouncingBurgers.Clear();
                b.scorePerFall = 0;
            }
        }

        /// <summary>
        /// Retires a ball: a key ball first sends its key away, then the ball is detached,
        /// deactivated, has its fall and throw flags cleared and is appended to the pool. Detaching
        /// removes it from getAllColorBurgers, which only walks row children.
        /// </summary>
        public static void ToPool(ColorBurger burger){

            if (burger.containsKey)
            {
                burger.OnKeyBallDestroyed();
            }

            burger.transform.parent = null;
            burger.gameObject.SetActive(false);
            burger.isFall = false;
            burger.isThrowing = false;
            colorBurgerPool.Add(burger);  
        }


         
        /// <summary>
        /// Unlocks each LockBall whose collider lies within DETECT_RADIUS of this ball; Unlock
        /// converts it into a color ball of its lock color.
        /// </summary>
        public void FindAndUnlockLockBalls(){
            foreach(Collider c in Physics.OverlapSphere(transform.position, DETECT_RADIUS)){
                LockBall lockBall = c.GetComponent<LockBall>();
                if(lockBall != null){
                    lockBall.Unlock();
                }
            }
        }

        /// <summary>
        /// Runs once the ball has settled. It flood-fills same-colored neighbours into
        /// burgersToDestroy, and three or more start the staged removal in DestroyBalls. Otherwise
        /// it triggers the first spikes, robo ball or bonus found nearby, clears the lists and lets
        /// the controller check whether the field must shift.
        /// </summary>
        private void Activate()
        {
            base.Activate();
            findCollidingsSameChips(this);
            // More than 2 means at least three connected balls of one color.
            if (burgersToDestroy.Count > 2)
            {
                SoundManager.SetSound(41);
                // The coroutine runs on the game controller so it outlives this ball, which is
                // pooled during the loop.
                GameController.instance.StartCoroutine(DestroyBalls(burgersToDestroy));

            }
            else
            {
                //find difficults and activate them

                foreach (Collider c in Physics.OverlapSphere(transform.position, DETECT_RADIUS))
                {
                    // Only one object is triggered: the loop stops at the first collider that is
                    // spikes, a robo ball or a bonus, in the order OverlapSphere returns them.
                    if (c.GetComponent<Spikes>() != null)                    
                    {
                        
                        c.GetComponent<Spikes>().Activate(this);
                        break;
                    }

                    if(c.GetComponent<RoboBall>() != null){
                        c.GetComponent<RoboBall>().Activate(this);
                        break;
                    }

                    if(c.GetComponent<BonusObject>() != null){
                        c.GetComponent<BonusObject>().Activate();
                        break;
                    }
                }

                ClearArrays();

                GameController.instance.CheckIsShiftNeeded();
            }


        }

        /// <summary>
        /// Final step of DestroyBalls: clears the lists and lets the controller check whether rows
        /// need shifting.
        /// </summary>
        void OnFullyDestroyBurgersCallBack()
        {
            ClearArrays();
            GameController.instance.CheckIsShiftNeeded();
            return;
        }

        /// <summary>
        /// Removes the matched balls after sorting them with BallHeightComparer: a 0.03 second
        /// pause separates balls at different heights, and each ball also waits one frame. Each
        /// shows a fade effect and its score share, updates objectives outside the level editor,
        /// unlocks nearby locks and is pooled; then CheckForFallenBurgerObjects runs and, 0.6
        /// seconds later, the callback clears up.
        /// </summary>
        IEnumerator DestroyBalls(List<BurgersGameObject> balls)
        {
            balls.Sort(new BallHeightComparer());
            // Needs a non-empty list; Activate only starts this with three or more balls.
            float lastHeight = balls[0].transform.position.y;

            // The foreach cast relies on the list holding ColorBurgers, which is all
            // findCollidingsSameChips adds.
            foreach (ColorBurger burgerObject in balls)
            {
                if (lastHeight != burgerObject.transform.position.y)
                {
                    lastHeight = burgerObject.transform.position.y;
                    yield return new WaitForSeconds(0.03f);
                }

                burgerObject.CreateFadeOutEffect();
                // balls and burgersToDestroy are the same list, so for a total T over n balls each
                // shows T / n rounded down, e.g. 100 over 3 balls shows 33 each.
                burgerObject.CreateScoreEffect(GameController.CalculateScore(burgersToDestroy.Count) / burgersToDestroy.Count, 0.4f);


                //objectives

                if (!LevelEditor.isEditor)
                {
                    GameRules.instance.UpdateCounter(burgerObject.objectType);
                    GameRules.UpdateUI();
                }

                // Locks next to each removed ball are released here, turning them into color
                // balls.
                burgerObject.FindAndUnlockLockBalls();
                ToPool(burgerObject);
                yield return null;
            }
            CheckForFallenBurgerObjects();
            //wait for unlock lock balls if them exists (fall animation) and check shifting
            yield return new WaitForSeconds(0.6f);
            OnFullyDestroyBurgersCallBack();
        }


        /// <summary>
        /// Plays the FadeOut animation at this ball's position on a pooled or new effect object;
        /// when the clip completes, OnSelfDestroyDelegate returns the object to fadeOutEffects.
        /// </summary>
        public void CreateFadeOutEffect(){

            if(fadeOutEffects == null){
                fadeOutEffects = new Queue<GameObject>();
            }

            if(fadeOutEffectsContainer == null){
                fadeOutEffectsContainer = new GameObject("FadeOutEffectContainer");
            }

            GameObject burgerEffect;
            tk2dSprite burgerEffectSprite;
            tk2dSpriteAnimator animator;

            if(fadeOutEffects.Count > 0){
                burgerEffect = fadeOutEffects.Dequeue();

                  burgerEffectSprite = burgerEffect.GetComponent<tk2dSprite>();
                  animator = burgerEffect.GetComponent<tk2dSpriteAnimator>();
                  // Reused effects are re-parented to the container, while new ones stay
                  // unparented until EffectToPool moves them there.
                  burgerEffect.transform.parent = fadeOutEffectsContainer.transform;
            } else {
                burgerEffect = new GameObject("Effect...");

                 burgerEffectSprite = burgerEffect.AddComponent<tk2dSprite>();
                 animator = burgerEffect.AddComponent<tk2dSpriteAnimator>();
            }
             burgerEffect.gameObject.SetActive(true);
            burgerEffect.transform.position = transform.position;

            burgerEffectSprite.SetSprite(GameResources.effectsCollectionData, "fading_burger1");

            animator.Library = GameResources.effectsAnimation;
            animator.AnimationCompleted = this.OnSelfDestroyDelegate;
            
            animator.Play("FadeOut");

        }

        /// <summary>
        /// Returns an effect to the shared queue, inactive under the container; resetting to white
        /// undoes the tint CreateFallingBlow applies, so a later fade effect is not tinted.
        /// </summary>
        public static void EffectToPool(GameObject effect){

            effect.GetComponent<tk2dSprite>().color = Color.white;
            effect.transform.parent = fadeOutEffectsContainer.transform;
            fadeOutEffects.Enqueue(effect);
            effect.SetActive(false);

        }


        /// <summary>
        /// Same effect pooling as CreateFadeOutEffect, but tinted by
        /// ScoreEffect.GetCorrectBlowColor for this ball's color and playing FallenBlow; a reused
        /// effect is not re-parented here.
        /// </summary>
        public void CreateFallingBlow(){

            if(fadeOutEffects == null){
                fadeOutEffects = new Queue<GameObject>();
            }

            if(fadeOutEffectsContainer == null){
                fadeOutEffectsContainer = new GameObject("FadeOutEffectContainer");
            }

            GameObject burgerEffect;
            tk2dSprite burgerEffectSprite;
            tk2dSpriteAnimator animator;

            if(fadeOutEffects.Count > 0){
                burgerEffect = fadeOutEffects.Dequeue();

                  burgerEffectSprite = burgerEffect.GetComponent<tk2dSprite>();
                  animator = burgerEffect.GetComponent<tk2dSpriteAnimator>();
            } else {
                burgerEffect = new GameObject("Effect...");

                burgerEffectSprite = burgerEffect.AddComponent<tk2dSprite>();
                 animator = burgerEffect.AddComponent<tk2dSpriteAnimator>();
            }

             burgerEffect.gameObject.SetActive(true);
            burgerEffectSprite.color = ScoreEffect.GetCorrectBlowColor(objectType);
            burgerEffect.transform.position = transform.position;

            burgerEffectSprite.SetSprite(GameResources.effectsCollectionData, "fallen_blow-1");

            animator.Library = GameResources.effectsAnimation;
            animator.AnimationCompleted = this.OnSelfDestroyDelegate;
            
            animator.Play("FallenBlow");
        }


        /// <summary>
        /// Completion callback for both effects; the animator's own object is pooled, whichever
        /// ball started it.
        /// </summary>
        public void OnSelfDestroyDelegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
            EffectToPool(animator.gameObject);
        }

        /// <summary>
        /// Spawns a score popup at the ball's position moved 5 units toward negative z, passing the
        /// color and the start delay to PlayEffect.
        /// </summary>
        public void CreateScoreEffect(int scoreCount, float timeOffset)
        {
            ScoreEffect effect = ScoreEffect.Create();
            effect.gameObject.transform.position = transform.position - new Vector3(0, 0, 5);
            effect.PlayEffect(scoreCount, objectType, timeOffset);
        }



        /// <summary>
        /// Recursive flood fill: each ColorBurger within DETECT_RADIUS of dest that has dest's
        /// color is added to this ball's burgersToDestroy and searched from in turn. The Contains
        /// check stops revisits, so each ball is added once and the recursion ends.
        /// </summary>
        void findCollidingsSameChips(ColorBurger dest)
        {
            Collider[] colliders = Physics.OverlapSphere(dest.transform.position, DETECT_RADIUS);

            foreach (Collider c in colliders)
            {
                if (c.GetComponent<ColorBurger>() == null)
                {
                    continue;
                }
                if (c.GetComponent<ColorBurger>().objectType == dest.GetComponent<ColorBurger>().objectType)
                {
                    if (!burgersToDestroy.Contains(c.GetComponent<ColorBurger>()))
                    {
                        burgersToDestroy.Add(c.GetComponent<ColorBurger>());
                        findCollidingsSameChips(c.GetComponent<ColorBurger>());
                    }
                }

            }
        }


        /// <summary>
        /// Sends this ball's key to the next key box, indexed by the current GameRules.KEYS: the
        /// first key goes to box 0 and KEYS becomes 1. On reaching Key.KEYS_COUNT the last key gets
        /// a 3 second duration, its completion runs and a different sound plays; the ball's
        /// renderer is switched back on.
        /// </summary>
        public void OnKeyBallDestroyed()
        {
            containsKey = false;
            renderer.enabled = true;
            // Expects a child named keyShell whose first child holds the Key.
            Key key = transform.FindChild("keyShell").GetChild(0).GetComponent<Key>();
            key.animateToKeyBox(GameController.instance.keyBoxes[GameRules.KEYS].GetComponent<KeyBox>());
            GameRules.KEYS++;

            if (GameRules.KEYS == Key.KEYS_COUNT)
            {
                Key.duration = 3;
                key.OnCompleteAfterAnimation();
            }

            if (GameRules.KEYS == Key.KEYS_COUNT)
            {
                SoundManager.SetSound(53);
            }
            else
            {
                SoundManager.SetSound(49);
            }

        }

        /// <summary>
        /// Counts the entries that carry a ColorBurger component; an empty list gives 0.
        /// </summary>
        public static int GetColorBurgersCount(List<Collider> burgers)
        {
            int count = 0;

            foreach (Collider burger in burgers)
            {
                if (burger.GetComponent<ColorBurger>() != null)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Same count, taken over game objects instead of colliders.
        /// </summary>
        public static int GetColorBurgersCount(List<BurgersGameObject> burgers)
        {
            int count = 0;

            foreach (BurgersGameObject burger in burgers)
            {
                if (burger.GetComponent<ColorBurger>() != null)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Lists ColorBurgers that are direct children of the rows under the controller's
        /// rowsContainer; pooled balls are detached and so left out.
        /// </summary>
        public static List<ColorBurger> getAllColorBurgers()
        {
            return getAllColorBurgers(GameController.instance.rowsContainer.transform);
        }

        static List<ColorBurger> getAllColorBurgers(Transform rowsContainer)
        {
            List<ColorBurger> ballsFounded = new List<ColorBurger>();

            foreach (Transform row in rowsContainer)
            {

                for (int i = 0; i < row.childCount; i++)
                {
                    if (row.GetChild(i).GetComponent<ColorBurger>() != null)
                    {
                        ballsFounded.Add((row.GetChild(i).gameObject).GetComponent<ColorBurger>());
                    }
                }
            }

            return ballsFounded;
        }

        /// <summary>
        /// Distinct colors among the balls on the field, in order of first appearance, without
        /// NO_COLOR; empty when no color balls remain.
        /// </summary>
        public static List<ColorBurger.ObjectType> getAllExistsColors()
        {
            List<ColorBurger.ObjectType> exists = new List<ColorBurger.ObjectType>();

            List<ColorBurger> burgers = getAllColorBurgers();

            foreach(ColorBurger burger in burgers){

                if(!exists.Contains(burger.objectType) && burger.objectType != ColorBurger.ObjectType.NO_COLOR){
                    exists.Add(burger.objectType);
                }
            }

            return exists;
        }

        /// <summary>
        /// Picks uniformly among the colors still on the field and returns RED when none are left;
        /// the Range(0, 0) draw happens before that check, and its result goes unused in that case.
        /// </summary>
        public static ColorBurger.ObjectType generateBallColorFromExists()
        {
            List<ObjectType> objs = getAllExistsColors();
            int random = UnityEngine.Random.Range(0, objs.Count);

            if(objs.Count == 0){
                return ObjectType.RED;
            }

            return objs[random];
        }

        /// <summary>
        /// Explicit Throwable member exposing this component's own gameObject.
        /// </summary>
        GameObject Throwable.gameObject
        {
            get
            {
                return gameObject;
            }
        }
    }
}
