/*
 * Runs one level from loading to a win or a loss, and keeps its state in static fields that other
 * scripts read, such as SCORE, KEYS, win and lose. Awake caches the instance and the cannon. Start
 * clears leftovers and calls StartGame, which loads the level data, sets art and music and
 * initializes the cannon. nextTurn redraws the UI and checks for a loss. A win locks the cannon,
 * turns the leftover shots into effects and plays the Win clip. A loss plays Lose, and the clip's
 * completion callback then opens the keys menu, the store pop-up or the lose menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using BurgerGameObjects;
using Random = UnityEngine.Random;

//real Game Rules controller
public class GameRules : MonoBehaviour {
    public static tk2dTextMesh score;
    public tk2dTextMesh remainedText;
    public static Level level;

    public static LevelProgressModel progressModel;
    public static bool stopped = false;

    public static int STARS = 0;
    public static int SCORE_PER_BALL = 1; //очки за 1 снаряд
    public static int SCORE = 0;
    public static int KEYS = 0;
    public static int BALLS_PER_BONUS = 10; //снарядов для получения 1 бонуса

    public static Queue<int> throwableQueue = new Queue<int>();

    public static int burgersRemained = 0;

        public tk2dSpriteAnimator krepaAnimator;

    public static bool win = false;
    public static bool lose = false;

    public tk2dSprite background;
    public tk2dSprite leftWall;
    public tk2dSprite topPanel;
    public tk2dSprite rightWall;
    public tk2dSprite cell;

    public BonusButtonsContainer bonusButtonsContainer;
    public BonusButton spriteButton;
    public BonusButton hotBurgerButton;
    public BonusButton ketchupButton;
    public BonusButton pizzaButton;

    public PurchasedBonusButton electroLineButton;
    public PurchasedBonusButton colorButton;
    public PurchasedBonusButton plusTenButton;

    public int spriteBonusBalls = 0;
    public int hotBurgerBonusBalls = 0;
    public int ketchupBonusBalls = 0;
    public int pizzaBonusBalls = 0;

    public static ProgressBar scoreProgress;
    public StarsController starsController;
    private static StarsController starsControllerInstance;

    public static GameRules instance;

    private static Cannon cannon;
    public static GameObject winMenu;
    public static KeysMenu keysMenu;

    public static int burgersControllerForNoLifeMenu;

    /// <summary>
    /// Awake must run before Start, because ClearAll and the static helpers reach the scene through
    /// instance. The cannon is found by the object name "Cannon". The animator's completion event
    /// is routed to KrepaAnimationCompleteDelegate here, so the win, lose and aiming clips get
    /// their follow-ups.
    /// </summary>
    private void Awake() {
        Application.targetFrameRate = 60;
        level = new Level();
        starsControllerInstance = starsController;
        instance = this;
        cannon = GameObject.Find("Cannon").GetComponent<Cannon>();

        instance.krepaAnimator.AnimationCompleted = KrepaAnimationCompleteDelegate;
    }

    /// <summary>
    /// Turning off the colliders makes the pause button and all seven bonus buttons ignore taps.
    /// Key.FixedUpdate calls this while the last key flies, and ClearAll turns them back on through
    /// EnableButtons.
    /// </summary>
    public void DisableButtons() {
        PauseController.Instance.DisableButton();
        spriteButton.collider.enabled = false;
        hotBurgerButton.collider.enabled = false;
        ketchupButton.collider.enabled = false;
        pizzaButton.collider.enabled = false;
        electroLineButton.collider.enabled = false;
        plusTenButton.collider.enabled = false;
        colorButton.collider.enabled = false;
    }

    public void EnableButtons() {
        PauseController.Instance.EnableButton();
        spriteButton.collider.enabled = true;
        hotBurgerButton.collider.enabled = true;
        ketchupButton.collider.enabled = true;
        pizzaButton.collider.enabled = true;
        electroLineButton.collider.enabled = true;
        plusTenButton.collider.enabled = true;
        colorButton.collider.enabled = true;
    }

    /// <summary>
    /// Any state a previous level left in the statics is cleared before the preferences are
    /// initialized and the level stored in GamePrefs.levelNumber is started.
    /// </summary>
    private void Start() {
        ClearAll();
 
        ProgressPreferences.instance.Init();
        PlayedDaysPreferences.Init ();

        StartGame(GamePrefs.levelNumber);
    }

    /// <summary>
    /// Restarts the current level from GamePrefs.levelNumber and unlocks the cannon, which
    /// OnLevelComplete and OnGameOver lock.
    /// </summary>
    public void OnReloadCallBack() {
        StartGame(GamePrefs.levelNumber);
        Cannon.UnLock();
    }

    /// <summary>
    /// Resets everything a level leaves behind: the buttons, the cannon crosshair, the burger pools
    /// and effects, the win and lose flags, the collected keys, the score, keys and stars, and the
    /// bonus counters. It goes through instance, so Awake must already have run.
    /// </summary>
    private static void ClearAll() {
        instance.EnableButtons();
        if (instance.electroLineButton.quentity > 0) {
            instance.electroLineButton.OnButtonActivate();
        }
        Cannon.instance.crosshair.superCrosshair = false;

        ColorBurger.ResetPool();

        Training.instance.OnTrainingEnd();

        win = false;
        lose = false;

        Key.levelComplete = false;
        BurgerGameObjects.ColorBurger.colorBurgerPool.Clear ();

        if (BurgerGameObjects.ColorBurger.fadeOutEffects != null)
            BurgerGameObjects.ColorBurger.fadeOutEffects.Clear();
        ScoreEffect.effectsPool.Clear();

        ClearBoxes();
        SCORE = 0;
        KEYS = 0;
        STARS = 0;

        starsControllerInstance.ResetAllStars();

        ClearBonusCounters();
    }

    private static void Reload() {
        ClearAll();
        GameController.Reload();
    }

    private static void ClearBonusCounters() {
        instance.spriteBonusBalls = 0;
        instance.hotBurgerBonusBalls = 0;
        instance.ketchupBonusBalls = 0;
        instance.pizzaBonusBalls = 0;
        instance.spriteButton.Reset();
        instance.hotBurgerButton.Reset();
        instance.ketchupButton.Reset();
        instance.pizzaButton.Reset();
    }

    /// <summary>
    /// Key.animateToKeyBox reparents each key that reaches a box under that box, so destroying a
    /// box's first child removes the collected key. Empty boxes are skipped.
    /// </summary>
    private static void ClearBoxes() {
        foreach (GameObject go in GameController.instance.keyBoxes) {
            if (go.transform.childCount > 0)
                Destroy(go.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Maps a burger color to its bonus counter: BLUE feeds hot burger, GREEN sprite, RED ketchup
    /// and YELLOW pizza. Any other type counts toward nothing.
    /// </summary>
    public void UpdateCounter(ColorBurger.ObjectType objectType) {
        switch (objectType) {
            case ColorBurger.ObjectType.BLUE:
                hotBurgerBonusBalls = incBonusCounter(hotBurgerBonusBalls);
                break;
            case ColorBurger.ObjectType.GREEN:
                spriteBonusBalls = incBonusCounter(spriteBonusBalls);
                break;
            case ColorBurger.ObjectType.RED:
                ketchupBonusBalls = incBonusCounter(ketchupBonusBalls);
                break;
            case ColorBurger.ObjectType.YELLOW:
                pizzaBonusBalls = incBonusCounter(pizzaBonusBalls);
                break;
        }
    }

    /// <summary>
    /// Adds one and caps the result at BALLS_PER_BONUS. With 10, a count of 9 becomes 10 and a
    /// count of 10 stays 10, so counters raised only here never pass the limit and the fill ratios
    /// in UpdateUI stay at or below 1.
    /// </summary>
    private int incBonusCounter(int bonusCounter) {
        if (bonusCounter >= BALLS_PER_BONUS) {
            bonusCounter = BALLS_PER_BONUS;
        }
        else {
            bonusCounter++;
        }
        return bonusCounter;
    }
    
    /// <summary>
    /// Finds the score text and the progress bar by object name and resets both to zero.
    /// remainedText shows the current length of the queue.
    /// </summary>
    public void InitUIItems() {
        score = GameObject.Find("ScoreText").GetComponent<tk2dTextMesh>();
        score.text = "0";
        remainedText.text = throwableQueue.Count.ToString();
        scoreProgress = GameObject.Find("Progress").GetComponent<ProgressBar>();
        scoreProgress.SetProgress(0);
    }

    //загрузка уровня
    private Level LoadLevel(int levelNum) {

        // Each level uses two resources. "Level<n>" holds the objects placed on the field, and
        // each is built through LevelParser. "LevelPrefs<n>" holds the shot queue, the bonus
        // settings and the star thresholds.
        LevelObjectsEntity levelObjectsEntity = LevelObjectsSerializer.Deserialize("Level" + levelNum, typeof(LevelObjectsEntity));
        foreach (ObjectEntity entity in levelObjectsEntity.entities) {
            LevelParser.DetermineObject(entity);
        }

        Level levelTemp = LevelSerializer.Deserialize("LevelPrefs" + levelNum, typeof(Level));
        // The queue is cleared first, so a restart or the next level does not append to the
        // previous level's shots.
        throwableQueue.Clear();
        foreach (int throwableType in levelTemp.queue) {
            throwableQueue.Enqueue(throwableType);
        }

        // Both counters start at the number of queued shots; for example, a queue of 25 entries
        // gives 25 remaining.
        burgersRemained = throwableQueue.Count;
        burgersControllerForNoLifeMenu = throwableQueue.Count;

        // The level file decides how many balls of one color fill a bonus button, which bonus
        // buttons are offered, and where the three star marks sit.
        BALLS_PER_BONUS = levelTemp.ballsCountForBonus;
        bonusButtonsContainer.UpdateButtons(levelTemp.bonuses);
        starsController.UpdateStarsPositions(new int[] { levelTemp.firstStarScore, levelTemp.secondStarScore, levelTemp.thirdStarScore });
        return levelTemp;
    }

    //старт игры
    public void StartGame(int levelNum) {
        InitUIItems();
        LetsGoController.Instance.SetActiveLetsGo(null);
        krepaAnimator.Play("Idle");
        level = LoadLevel(levelNum);
        // GamePrefs.levelNumber is overwritten with the number stored in the loaded file, not the
        // number that was asked for.
        GamePrefs.levelNumber = level.number;
        SetBackground(level.number);
        SetMusic(level.number);
        progressModel = ProgressPreferences.instance.GetLevel(level.number);

        // The first start of a level marks it as played and saves progress at once. Later starts
        // skip the write.
        if (!progressModel.played) {
            progressModel.played = true;
            ProgressPreferences.instance.UpdateProgress(progressModel);
            ProgressPreferences.instance.UpdatePreferences();
        }

        cannon.Init();

        PostCreate();
    }

    public void PostCreate() {
        Transform container = GameController.instance.rowsContainer.transform;
        GameController.instance.rowsContainer.transform.parent = container;
        GameController.instance.rowsContainer.transform.position = 
            new Vector3(container.transform.position.x, GameController.instance.bottomBound.transform.position.y, container.position.z);
        GameController.InitGameController();
        Training.instance.SetupTraining();
    }

    private void Update() {
		

        CompleteLevelForTseting();
    }

    public void SetMusic(int levelNum) {
        // Levels come in groups of ten that share a track. (levelNum + 9) / 10 - 1 gives 0 for
        // levels 1 to 10 and 1 for levels 11 to 20; for example, level 10 gives 19 / 10 - 1 = 0.
        int musicNum = (levelNum + 9) / 10 - 1;
        SoundManager.SetSound(musicNum, true);
    }

    public void SetBackground(int levelNum) {
        // Uses the same grouping without the minus one, so levels 11 to 20 use group 2 and the
        // sprites "bd-2", "wall-2", "header-2" and "prisoner-2". Both walls share one sprite.
        int groupNum = (levelNum + 9) / 10;
        GetComponent<GameResources>().LoadBackgroundCollectionData(groupNum);
        print(GameResources.backgroundCollectionData);
        background.SetSprite(GameResources.backgroundCollectionData, "bd-" + groupNum);
        leftWall.SetSprite(GameResources.headerWallCollectionData, "wall-" + groupNum);
        rightWall.SetSprite(GameResources.headerWallCollectionData, "wall-" + groupNum);
        topPanel.SetSprite(GameResources.headerWallCollectionData, "header-" + groupNum);
        cell.SetSprite(GameResources.headerWallCollectionData, "prisoner-" + groupNum);

    }

    public static void OnStarsCountIncrement() {
        starsControllerInstance.SetStars(STARS);
    }

    /// <summary>
    /// Reload zeroes SCORE and the counters, so the UpdateUI call that follows writes the cleared
    /// values to the screen.
    /// </summary>
    public void OnRestart() {
        Reload();
		UpdateUI();
    }

    /// <summary>
    /// After level 100 the first scene is loaded instead of another level.
    /// </summary>
    public void NextLevel() {
        ClearAll();
        UpdateUI();
        if (level.number == 100) {
            Application.LoadLevel(0);
        }
        else {
            StartGame(level.number + 1);
        }
    }

    /// <summary>
    /// Setting win and locking the cannon stop Gun from taking more shots while the remaining shots
    /// are counted off.
    /// </summary>
    public static void OnLevelComplete() {
        win = true;
        Cannon.Lock();
        instance.StartCoroutine(instance.GenerateRemainedBurgersEffect());
    }

    private static void OnPostAnimationWinProcess() {
        KeyController.Instance.SetActiveKeysMenu();
    }

    private static void OnPostAnimationLoseProcess() {
        LoseMenu.Instance.SetActiveMenu();
    }

    public static void OnNewRecord() {
    }

    public static void OnLevelUnlock(int levelNum) {
    }

    public static void OnFullGameComplete() {
        ProgressPreferences.instance.SetGameCompleted(true);
    }
    
    /// <summary>
    /// Setting lose blocks Gun. When the "Lose" clip completes, KrepaAnimationCompleteDelegate
    /// opens the store pop-up.
    /// </summary>
    public static void OnGameOver() {
        lose = true;
        Cannon.Lock();
        SoundManager.SetSound(56, false);
        instance.krepaAnimator.Play("Lose");
        SoundManager.SetSound(30, false);
    }

    /// <summary>
    /// Redraws the score and the remaining shots. Stars only go up here, so a lower score never
    /// removes a star; only ClearAll resets STARS. Progress is SCORE over the third-star score, so
    /// 150 of 300 gives 0.5. Each bonus button shows its counter over BALLS_PER_BONUS.
    /// </summary>
    public static void UpdateUI() {
        score.text = SCORE.ToString();
        instance.remainedText.text = burgersRemained.ToString();
        int newStars = ConvertScoreIntoStars(SCORE);
        if (newStars > STARS) {
            STARS = newStars;
            OnStarsCountIncrement();
        }
        scoreProgress.SetProgress((float)SCORE / (float)level.thirdStarScore);
        instance.pizzaButton.UpdateProgress((float)instance.pizzaBonusBalls / (float)BALLS_PER_BONUS);
        instance.spriteButton.UpdateProgress((float)instance.spriteBonusBalls / (float)BALLS_PER_BONUS);
        instance.hotBurgerButton.UpdateProgress((float)instance.hotBurgerBonusBalls / (float)BALLS_PER_BONUS);
        instance.ketchupButton.UpdateProgress((float)instance.ketchupBonusBalls / (float)BALLS_PER_BONUS);
    }

    public static void nextTurn() {
        UpdateUI();
        CheckRules();
    }

    public static void CheckRules() {
        // Loss needs no shots left and fewer than 3 keys; a key still flying with levelComplete
        // set, or the last shot still flying or attaching, stops the game-over.
        if (burgersRemained == 0 && KEYS < Key.KEYS_COUNT) {
            if (Key.levelComplete) {
                return;
            }
            foreach (ColorBurger b in FindObjectsOfType<ColorBurger>()) {
                if (b.isThrowing || b.isAttaching) {
                    return;
                }
            }
            print("game over");
            OnGameOver();
        }
        
    }

    /// <summary>
    /// Thresholds are checked from the highest down, so the best one reached wins. With thresholds
    /// of 100, 200 and 300, a score of 250 gives 2 and a score of 99 gives 0.
    /// </summary>
    public static int ConvertScoreIntoStars(int score) {
        if(score >= level.thirdStarScore) {
            return 3;
        }
        if (score >= level.secondStarScore) {
            return 2;
        }
        if (score >= level.firstStarScore) {
            return 1;
        }
        return 0;
    }

    public void CompleteLevelForTseting() {
    }
    

    /// <summary>
    /// Awake wires this to the animator. "Win" plays a sound and opens the keys menu. "Lose" offers
    /// to buy more burgers and passes comp as the answer callback. "Pool" and "Pool_R", which Gun
    /// starts while aiming, fall back to "Idle".
    /// </summary>
    private static void KrepaAnimationCompleteDelegate (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        if (clip.name == "Win") {
            SoundManager.SetSound(24, false);
            OnPostAnimationWinProcess();
        } 
        if (clip.name == "Lose") {
            StorePopUp.instance.Show(StorePopUp.Purchase.moreBurgers, comp);
        }
        if (clip.name == "Pool" || clip.name == "Pool_R") {
            animator.Play("Idle");
        }
    }

    /// <summary>
    /// If the purchase is declined, the lose menu opens. If it is accepted, a plus-ten bonus is
    /// applied, one is taken from the stored bonus count, and win and lose are cleared so those
    /// flags no longer block Gun.
    /// </summary>
    static void comp (bool b, StorePopUp.Purchase? bonus){
        if (!b) {
            OnPostAnimationLoseProcess();
        } else {
            BonusReceiver.instance.SelectBonus(BonusType.PLUS_TEN);
            BonusDataController.DecValue(BonusDataController.Bonuses.PlusTenBonus);
            win = false;
            lose = false;
        }
    }

    public IEnumerator GenerateRemainedBurgersEffect() {
        // Colors are drawn into an array first because burgersRemained counts down inside the
        // effect loop. A loop bounded by burgersRemained itself would stop halfway.
        ColorBurger.ObjectType[] colors = new ColorBurger.ObjectType[burgersRemained];
        for (int i = 0; i < burgersRemained; i++) {
            colors[i] = ColorBurger.GenerateBurgerColor();
        }

        // The first effect appears one frame later.
        yield return null;
        float radius = 100.0f;
        // sector is a full turn, 2π radians. coeff is sqrt(100) = 10, and each axis gets 10 times
        // the root of a number from 0 to 100, times a cosine or a sine. Each offset therefore lies
        // between -100 and 100 around a point 200 units above the cannon, and x and y use separate
        // random draws.
        float sector = 360.0f * Mathf.PI / 180.0f;
        float localX = 0.0f;
        float localY = 0.0f;
        float coeff = Mathf.Sqrt(radius);
        foreach (ColorBurger.ObjectType color in colors) {
            ScoreEffect effectInstance = ScoreEffect.Create();
            effectInstance.useCorrectColor = true;
            effectInstance.scale = 120f;
            localX = coeff * Mathf.Sqrt(Random.RandomRange(0.0f, radius)) * Mathf.Cos(Random.RandomRange(0.0f, sector));
            localY = coeff * Mathf.Sqrt(Random.RandomRange(0.0f, radius)) * Mathf.Sin(Random.RandomRange(0.0f, sector));
            effectInstance.gameObject.transform.position = Cannon.instance.transform.position + new Vector3(0f, 200f, 0f) + new Vector3(localX, localY, -20f);
            effectInstance.PlayEffect(3, color, 0f);
            // Each effect takes one shot off the counter and redraws, so the remaining count ticks
            // down on screen 0.1 s apart.
            burgersRemained--;
            UpdateUI();
            SoundManager.SetSound(55, false);

            yield return new WaitForSeconds(0.1f);
        }

        // Shots still loaded in the cannon are destroyed once the count-off ends.
        if (Cannon.instance.currentThrowable != null) {
            Destroy(Cannon.instance.currentThrowable.gameObject);
            Cannon.instance.currentThrowable = null;
        }

        if (Cannon.instance.secondThrowable != null) {
            Destroy(Cannon.instance.secondThrowable.gameObject);
            Cannon.instance.secondThrowable = null;
        }

        // Waits 1.4 times the effect's visible duration before the win animation; a duration of 1
        // s gives a 1.4 s wait.
        yield return new WaitForSeconds(ScoreEffect.visibleEffectDuration + ScoreEffect.visibleEffectDuration * 2f / 5f);

        OnRemainedBurgersEffectCallback();
    }

    public void OnRemainedBurgersEffectCallback()
    {
        // Stars for the final SCORE are stored on the progress model, then "Win" plays, and its
        // completion opens the keys menu.
        progressModel.starsCount = progressModel.GetStarsCount(SCORE);
        instance.krepaAnimator.Play("Win");
    }
}
