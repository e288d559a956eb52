/*
 * Keeps rows of chips (ChipRow children of rowsContainer) and scrolls that container vertically.
 * Start stores the instance that the static methods read and begins a level overview: Update
 * raises the container each frame until it reaches the end height, then OnOverViewEnd snaps it,
 * starts any needed shift and restores the cannon. InitShift sets attachedPosition and startTime,
 * and Update then lerps toward that target until shifting clears. In the level editor, rows are
 * moved directly and nothing animates.
 */
using System.Collections.Generic;
using UnityEngine;
using BurgerGameObjects;


public class GameController : MonoBehaviour {

    public const int VISIBLE_ROWS_COUNT = 12;
    /// <summary>
    /// Vertical spacing between rows, and the distance moved per row in every shift.
    /// </summary>
    public static float OFFSET_HEIGHT = 49;

    public GameObject rowsContainer;
    /// <summary>
    /// Set in Start. Static methods such as getRowsCount dereference it without a null check, so
    /// they need Start to have run.
    /// </summary>
    public static GameController instance;

    public Collider sceneTouchCollider;

    public static float initialY;
    public static float initialX;

    public GameObject bottomBound;
    public GameObject topBound;

    private const float duration = 0.2f;
    public static Vector3 attachedPosition;
    private static float startTime;
    public static bool shifting = false;

    public static float overviewSpeed = 250;


    void Start() {
        instance = this;
        Init();
    }

    public static bool checkAfterShift;



    #region Shifting

    public static void Init() {
        StartLevelOverview();
    }

    /// <summary>
    /// Existing rows are shifted down and renumbered first, so that the new row can take number 0.
    /// </summary>
    public static ChipRow createRow() {
        if(getRowsCount() != 0) {
            ShiftDown(true);
        }
        return createFirstRow(false);
    }

    public static ChipRow createRow(Transform parent) {
        if(getRowsCount() != 0) {
            ShiftDown(true);
        }
        return createFirstRow(false);
    }

    /// <summary>
    /// With shiftNumbers, each row number rises by one, so 0 becomes 1 and number 0 is freed for
    /// the new row. In game, the BoxCollider centre is also raised one row in local space, against
    /// the container's move. In the editor, rows move down directly; in game, the container is
    /// animated one row down.
    /// </summary>
    public static void ShiftDown(bool shiftNumbers) {

        foreach(ChipRow  row in getAllRows()) {
            if(LevelEditor.isEditor) {
                row.transform.position -= new Vector3(0, OFFSET_HEIGHT, 0);
            }
            if(shiftNumbers) {
                row.number++;
                row.gameObject.name = "Row" + row.number;
            }
        }
        if(!LevelEditor.isEditor) {
            InitShift(1, false);
        }
        if(shiftNumbers && !LevelEditor.isEditor) {
            instance.rowsContainer.GetComponent<BoxCollider>().center += new Vector3(0, 1*OFFSET_HEIGHT, 0);
        }
    }

    public static void ShiftUp(bool shiftNumbers) {
        foreach(ChipRow row in getAllRows()) {
            if(LevelEditor.isEditor) {
                row.transform.position += new Vector3(0, OFFSET_HEIGHT, 0);            
            }
            if(shiftNumbers) {
                row.number--;
                row.gameObject.name = "Row" + row.number;
            }
        }
        if(!LevelEditor.isEditor) {
            InitShift(-1, false);
        }
        if(shiftNumbers && !LevelEditor.isEditor) {
            // Moves the collider centre down by one row, the opposite of ShiftDown.
            instance.rowsContainer.GetComponent<BoxCollider>().center -= new Vector3(0, 1*OFFSET_HEIGHT, 0);
        }
    }

    /// <summary>
    /// With toZero, the target y is bottomBound plus the whole number of rows that fit between the
    /// bounds: for bounds 500 apart, 500/49 truncates to 10, giving bottom + 490. Otherwise the
    /// container moves down rowsCount rows (or up for a negative count) from its current position.
    /// </summary>
    public static void InitShift(int rowsCount, bool toZero) {
        if(toZero) {
            attachedPosition = new Vector3(instance.rowsContainer.transform.position.x, 
            instance.bottomBound.transform.position.y + (int)((instance.topBound.transform.position.y - instance.bottomBound.transform.position.y)/OFFSET_HEIGHT)*OFFSET_HEIGHT,
            instance.rowsContainer.transform.position.z);
        }
        else {
            attachedPosition = instance.rowsContainer.transform.position - new Vector3(0, rowsCount*OFFSET_HEIGHT,0);
        }
        startTime = Time.time;
        shifting = true;
    }

    public static bool isLevelOverViewing = false;
    void Update() {
        if(LevelEditor.isEditor) { return; }
        if (shifting) {
            PlayShiftAnimation();
        }
        else if(isLevelOverViewing && getRowsCount() > 0) {
            ProcessOverviewingStep();
        }
    }
    
    /// <summary>
    /// At speed 250 and 60 fps, the container rises about 4.17 units per frame. With 10 rows and
    /// bottomBound at 0, the overview ends once y reaches 441.
    /// </summary>
    private void ProcessOverviewingStep() {
        float stepLength = Time.deltaTime*overviewSpeed;
        instance.rowsContainer.transform.position += new Vector3(0, stepLength, 0);
        if(instance.rowsContainer.transform.position.y >= bottomBound.transform.position.y + (getRowsCount() - 1)*OFFSET_HEIGHT) {
            OnOverViewEnd();
        }
    }

    /// <summary>
    /// The container is snapped to the exact end height, removing the last step's overshoot, before
    /// CheckIsShiftNeeded reads row positions. Then the cannon, its supports and the UI are
    /// restored and the throwable is prepared.
    /// </summary>
    private void OnOverViewEnd() {
        isLevelOverViewing = false;
        overviewSpeed = 250;

        float endPos = bottomBound.transform.position.y + (getRowsCount() - 1)*OFFSET_HEIGHT;
        instance.rowsContainer.transform.position = new Vector3(instance.rowsContainer.transform.position.x, endPos, instance.rowsContainer.transform.position.z);
        CheckIsShiftNeeded();
        Cannon.instance.lowerMask.SetActive(false);
        Cannon.instance.underSupports.SetActive(true);
        Cannon.UnLock();
        Cannon.support.SetActive(true);

        GameRules.UpdateUI();
        Training.instance.OnInvokerActivated(gameObject);

        Cannon.instance.InitThrowable();
    }
    /// <summary>
    /// Lerp starts from the current position each frame, with t growing from 0 to 1 over duration,
    /// so the move eases out and reaches the target after 0.2 s. It finishes when the truncated y
    /// values match (for example 490.7 against 490), then snaps exactly to the target.
    /// </summary>
    private void PlayShiftAnimation() {
        if(!Cannon.shootBlocked) {
            Cannon.Lock();
        }
        //shifting
        instance.rowsContainer.transform.position = Vector3.Lerp(instance.rowsContainer.transform.position, attachedPosition, (Time.time - startTime)/duration);
        if((int)instance.rowsContainer.transform.position.y == (int)attachedPosition.y) {
            shifting = false;
            Cannon.UnLock();
            instance.rowsContainer.transform.position = attachedPosition;
            if(checkAfterShift) {
                checkAfterShift = false;
            }
        }
    }

    #endregion Shifting

    /// <summary>
    /// Finds the highest number among rows holding at least one child and returns that row's y.
    /// With no filled row, it falls back to looking up row 0.
    /// </summary>
    public static float getBottomY() {
        int maxNumber = 0;
        foreach(Transform row in instance.rowsContainer.transform) {
            if(row.childCount > 0 && row.GetComponent<ChipRow>().number > maxNumber) {
                maxNumber = row.GetComponent<ChipRow>().number;
            }
        }
        return getRow(maxNumber).transform.position.y;
    }

    public static int getRowsCount() {
        int rowsCount = 0;
        foreach(Transform row in instance.rowsContainer.transform) {
            ChipRow tmpRow = row.GetComponent<ChipRow>();
            if(tmpRow != null) {
                rowsCount++;
            }
        }
        return rowsCount;
    }

    public static int getFilledRowsCount() {
        int rowsCount = 0;
        foreach(Transform row in instance.rowsContainer.transform) {
            ChipRow tmpRow = row.GetComponent<ChipRow>();
            if(tmpRow != null && tmpRow.transform.childCount > 0) {
                rowsCount++;
            }
        }
        return rowsCount;
    }

    #region Add row

    /// <summary>
    /// In game, the row is parented before counting, so getRowsCount includes it when choosing
    /// parity: three old rows plus this one give 4, an even row. It is placed one row above row 1
    /// at z -10; with no row 1, it keeps its creation position. In the editor it is not parented,
    /// so the count excludes it, and it sits at initialX, initialY. With empty set, only isEven is
    /// set.
    /// </summary>
    public static ChipRow createFirstRow(bool empty) {
        GameObject rowObject = new GameObject("Row" + 0);
        if(!LevelEditor.isEditor) {
            rowObject.transform.parent = instance.rowsContainer.transform;
        }
        ChipRow firstRow = getRow(1);
        ChipRow row = rowObject.AddComponent<ChipRow>();
        if(!LevelEditor.isEditor) {
            if(firstRow != null) {
            row.transform.position = new Vector3(initialX , firstRow.transform.position.y + OFFSET_HEIGHT, -10);
            }
        }
        else {
            row.transform.position = new Vector3(initialX , initialY, -10);
        }

        row.number = 0;
        if(!empty) {
            if(firstRow != null) {
                row.CreateRow(getRowsCount()%2 == 0);
            }
            else row.CreateRow(getRowsCount()%2 == 0);
        }
        else {
            row.isEven = getRowsCount()%2 == 0;
        }
        return row;
    }

    /// <summary>
    /// Parity counts the new row. Even rows get ChipRow.MAX_BALLS_PER_ROW balls and odd rows get 9.
    /// The row is placed at initialX, initialY rather than relative to row 1.
    /// </summary>
    public static ChipRow createEmptyRow() {
        if(getRowsCount() != 0) {
            ShiftDown(true);
        }
        GameObject rowObject = new GameObject("Row" + 0);
        rowObject.transform.parent = instance.rowsContainer.transform;
        ChipRow row = rowObject.AddComponent<ChipRow>();
        row.transform.position = new Vector3(initialX , initialY, -10);
        row.number = 0;

        row.isEven = getRowsCount()%2 == 0;
        row.ballsCount = getRowsCount()%2 == 0? ChipRow.MAX_BALLS_PER_ROW: 9;
        return row;
    }
    #endregion

    #region Work with rows

    public static ChipRow getRow(int number) {
        if(instance == null || instance.rowsContainer == null) {
            return null;
        }
        foreach(Transform row in instance.rowsContainer.transform) {
            ChipRow tmpRow = row.GetComponent<ChipRow>();
            if(tmpRow != null && tmpRow.number == number) {
                return tmpRow;
            }
        }
        return null;
    }

    public static List<ChipRow> getAllRows() {
        List<ChipRow> rows = new List<ChipRow>();
        foreach(Transform row in instance.rowsContainer.transform) {
            if(row.GetComponent<ChipRow>() != null) {
                rows.Add(row.GetComponent<ChipRow>());
            }
        }
        return rows;
    }

    /// <summary>
    /// The new row sits two rows (98 units) below the given one, with the same parity and number
    /// plus 2. If row number plus 1 does not exist, that in-between row is created as well.
    /// </summary>
    public static GameObject createRowUnder(ChipRow row) {
        GameObject rowObject = new GameObject("Row" + (row.number + 2));
        rowObject.transform.parent = instance.rowsContainer.transform;
        ChipRow newRow = rowObject.AddComponent<ChipRow>();
        newRow.transform.position = row.transform.position - new Vector3(0,OFFSET_HEIGHT*2,0);
        newRow.isEven = row.isEven;
        ChipRow ro = getRow(row.number + 1);
        if(ro == null) {
            createNextRow(row);
            MonoBehaviour.print("created next");
        }
        newRow.number = row.number + 2;
        return rowObject;
    }

    public static GameObject createNextRow(ChipRow row) {
        GameObject rowObject = new GameObject("Row" + (row.number + 1));
        rowObject.transform.parent = instance.rowsContainer.transform;
        ChipRow newRow = rowObject.AddComponent<ChipRow>();
        newRow.transform.position = row.transform.position - new Vector3(0,OFFSET_HEIGHT,0);
        newRow.isEven = !row.isEven;
        newRow.number = row.number + 1;
        newRow.ballsCount = newRow.isEven? ChipRow.MAX_BALLS_PER_ROW: 9;
        return rowObject;
    }
    /// <summary>
    /// Destroys empty rows numbered at or beyond the row count: with 5 rows, empty rows numbered 5
    /// and up are removed.
    /// </summary>
    public static void ClearEmptyRows() {
        int rowsCount = getRowsCount();
        foreach(Transform row in instance.rowsContainer.transform) {
            ChipRow tmpRow = row.GetComponent<ChipRow>();
            if(tmpRow != null && tmpRow.number > rowsCount - 1 && row.childCount == 0) {
                Destroy(row.gameObject);
            }
        }
    }
    #endregion Work with rows

    /// <summary>
    /// Grows with the square of the ball count: 3 balls score 9 times SCORE_PER_BALL.
    /// </summary>
    public static int CalculateScore(int ballsCount) {
        return ballsCount*GameRules.SCORE_PER_BALL*ballsCount;
    }

    /// <summary>
    /// Integer division adds one to the per-ball rate every 5 balls: 4 balls give 3*4 = 12, and 7
    /// balls give 4*7 = 28.
    /// </summary>
    public static int CalculateScoreForFallen(int ballsCount) {
        int score = ballsCount/5 + 3;
        return score*ballsCount;
    }

    public static void ResetAll() {
        instance.rowsContainer.transform.localPosition = Vector3.zero;

        foreach(Transform child in instance.rowsContainer.transform) {
            Destroy(child.gameObject);
        }
        Init();
    }

    public static void Reload() {
        instance.StartCoroutine(instance.ReloadCoroutine());
    }

    /// <summary>
    /// Waits a frame before and after ResetAll. Unity's Destroy takes effect at the end of the
    /// frame, so the callback runs once the old rows are gone.
    /// </summary>
    public System.Collections.IEnumerator ReloadCoroutine() {
        yield return null;
        ResetAll();
        yield return null;
        GameRules.instance.OnReloadCallBack();
    }

    //in game
    public GameObject[] keyBoxes;
    public static void InitGameController() {
        for(int i = 0; i < instance.rowsContainer.transform.childCount; i ++) {
            if(instance.rowsContainer.transform.GetChild(i).childCount > 0) {
                instance.rowsContainer.transform.GetChild(i).collider.enabled = false;
            } else {
                Destroy(instance.rowsContainer.transform.GetChild(i).gameObject);
            }
            foreach(GameObject keyBox in instance.keyBoxes) {
                keyBox.GetComponent<KeyBox>().SetVisible(false);
            }
        }
    }

    public static void StartLevelOverview() {
        if(LevelEditor.isEditor) { return; }
        Cannon.instance.lowerMask.SetActive(true);
        Cannon.instance.underSupports.SetActive(false);
        Cannon.Lock();
        Cannon.support.SetActive(false);
        isLevelOverViewing = true;
    }


    /// <summary>
    /// The threshold is the whole number of rows between the bounds plus one, for example 11 for
    /// bounds 500 apart. With fewer filled rows, the container shifts to the toZero target.
    /// Otherwise it shifts down by the number of rows between the bottom filled row and
    /// bottomBound, so a bottom row 98 units above gives 2.
    /// </summary>
    public void CheckIsShiftNeeded() {
        int filledRowsCount = getFilledRowsCount();
        float bottomY = getBottomY();
        if(filledRowsCount < (int)((topBound.transform.position.y 
            - bottomBound.transform.position.y)/OFFSET_HEIGHT) + 1) {
            InitShift(0, true);
            GameRules.UpdateUI();
            GameRules.CheckRules();
            Cannon.shootBlocked = false;
        }
        else {
            int shiftRows = (int)((bottomY - bottomBound.transform.position.y)/OFFSET_HEIGHT);
            InitShift(shiftRows, false);
            GameRules.UpdateUI();
            GameRules.CheckRules();
            Cannon.shootBlocked = false;
        }
    }
}
