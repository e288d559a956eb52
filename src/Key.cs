/*
 * Puts keys inside burgers and flies collected keys to their boxes. PutIn hides a burger and gives
 * it a bubble child with a key grandchild, up to KEYS_COUNT keys on the field. animateToKeyBox
 * reparents a key to a box, and FixedUpdate then moves it there and lights the box. If
 * OnCompleteAfterAnimation has set levelComplete, the arrival calls GameRules.OnLevelComplete. The
 * shell helpers expect the bubble to be the burger's first child and the key to be the bubble's
 * first child.
 */
using System;
using UnityEngine;
using BurgerGameObjects;

    class Key : MonoBehaviour {
        public const int KEYS_COUNT = 3;
        public static float duration = 2f;
        public bool isAnimate = false; //для анимации полёта ключа
        private Vector3 attachPosition;
        private Vector3 nativePosition;
        private float startTime;
        public static bool levelComplete; //закончен ли уровень
        private int keyBoxNumber;

        /// <summary>
        /// The fraction is elapsed time over duration; with 2 s, the key is halfway after 1 s. Lerp
        /// clamps the fraction at 1, so the key reaches attachPosition and the arrival branch runs
        /// once. While the third key flies, the buttons and cannon are locked once. Box numbers
        /// start at 1, hence keyBoxNumber - 1.
        /// </summary>
        private void FixedUpdate() {
            if (isAnimate) {
                if (GameRules.KEYS == KEYS_COUNT && !Cannon.shootBlocked) {
                    GameRules.instance.DisableButtons();
                    Cannon.Lock();
                }
                transform.position = Vector3.Lerp(nativePosition, attachPosition, (Time.time - startTime) / duration);
                if (transform.position == attachPosition) {
                    GameController.instance.keyBoxes[keyBoxNumber - 1].GetComponent<KeyBox>().SetVisible(true);
                    SoundManager.SetSound(29, false);
                    isAnimate = false;
                    if (levelComplete) {
                        GameRules.OnLevelComplete();
                        levelComplete = false;
                    }                      
                }
            }
        }

        //делегат
        public void OnCompleteAfterAnimation() {
            print("onCompleteAfterAnim");
            levelComplete = true;
        }

        /// <summary>
        /// The old parent is the bubble. The key is moved under the box before the bubble is
        /// destroyed, so it survives and keeps its world position, which becomes the start point.
        /// It ends 2 units lower in z than the box.
        /// </summary>
        public void  animateToKeyBox(KeyBox keyBox) {
            keyBoxNumber = keyBox.number;
            GameObject tempParent = transform.parent.gameObject;
            this.transform.parent = keyBox.transform;
            Destroy(tempParent);
            nativePosition = this.transform.position;
            startTime = Time.time;
            attachPosition = keyBox.transform.position - new Vector3(0, 0, 2f);
            isAnimate = true;
        }

       /// <summary>
       /// Nothing is added once GetKeysCount reaches KEYS_COUNT. A NO_COLOR burger gets a random
       /// color before the bubble sprite is chosen, so the sprite name is built from a real color,
       /// such as "red_bubble".
       /// </summary>
       public static void PutIn (ColorBurger ball) {
            if (GetKeysCount() >= KEYS_COUNT) {
                return;
            }
           ball.renderer.enabled = false;
           ball.containsKey = true;
           ball.Init();
           GameObject bubble = new GameObject("keyShell");
           bubble.transform.parent = ball.transform;
           bubble.transform.localPosition = new Vector3(0, 0, -0.1f);
           tk2dSprite bubbleSprite = bubble.AddComponent<tk2dSprite>();

            if (ball.objectType == ColorBurger.ObjectType.NO_COLOR) {
                ball.objectType = BurgerGameObjects.ColorBurger.GenerateBurgerColor();
                ball.UpdateColor();
            }

           bubbleSprite.SetSprite(GameResources.colorChipsCollectionData, ball.objectType.ToString().ToLower() + "_bubble");
           GameObject key = new GameObject("key");
           key.AddComponent<Key>();
           key.transform.parent = bubble.transform;
           key.transform.localPosition = new Vector3(0, 0, -0.2f);
           tk2dSprite keySprite = key.AddComponent<tk2dSprite>();
           keySprite.SetSprite(GameResources.colorChipsCollectionData, "key_active");

       }

       /// <summary>
       /// Shows the burger again and destroys its first child, which removes both the bubble and
       /// the key.
       /// </summary>
       public static void DeleteKey (ColorBurger ball) {
           ball.renderer.enabled = true;
           ball.containsKey = false;
           ball.Init();
           Destroy ((ball.transform.GetChild (0).gameObject));
       }

        public static void UpdateShell(ColorBurger ball) {
            tk2dSprite bubble = ball.transform.GetChild(0).GetComponent<tk2dSprite>();
            bubble.SetSprite(GameResources.colorChipsCollectionData, ball.objectType.ToString().ToLower() + "_bubble");
        }

        public static void UnselectShell (BurgersGameObject ball) {
            if (ball.GetComponent<ColorBurger>() == null) {
                return;
            }
            if (ball.transform.childCount < 1) {
                return;
            }
            tk2dSprite bubble = ball.transform.GetChild (0).GetComponent<tk2dSprite>();
            bubble.color = Color.white;
            bubble.transform.GetChild (0).GetComponent<tk2dSprite>().color = Color.white;
        }

        /// <summary>
        /// Tints the bubble and the key grey; UnselectShell restores white. Non-ColorBurger objects
        /// and childless burgers are skipped.
        /// </summary>
        public static void SelectShell(BurgersGameObject ball) {
            if (ball.GetComponent<ColorBurger>() == null) {
                return;
            }
            if (ball.transform.childCount < 1) {
                return;
            }
            tk2dSprite bubble = ball.transform.GetChild(0).GetComponent<tk2dSprite>();
            bubble.color = Color.grey;
            bubble.transform.GetChild(0).GetComponent<tk2dSprite>().color = Color.grey;
        }

        /// <summary>
        /// Stops counting at KEYS_COUNT, so five burgers holding keys report 3.
        /// </summary>
        public static int GetKeysCount() {
            int count = 0;
            foreach (ColorBurger b in ColorBurger.getAllColorBurgers()) {
                if (count == KEYS_COUNT) {
                    return count;
                }
                if (b.containsKey) {
                    count++;
                }
            }
            return count;
        }
}
