/*
 * A Unity level editor in which Update reads keyboard and mouse input each frame and applies it to
 * a static list of selected objects held in rows under rowsContainer. Clicks pick objects by
 * raycast and build the selection in plain, ctrl-toggle, shift-range or whole-row modes. Keys then
 * move, rotate, recolor, delete or replace the selected objects with bonus or obstacle types, and
 * most replacements end by destroying the originals and clearing the selection. Saving walks
 * rowsContainer's children into entities and serializes them to an XML path built from
 * currentLevel. Opening deserializes that path and, one frame after the old rows are destroyed,
 * hands each entity to LevelParser.
 */
using UnityEngine;
using System.Collections;
using BurgerGameObjects;
using System.IO;
using System.Collections.Generic;

public class LevelEditor : MonoBehaviour {
	
    /// <summary>
    /// Degrees added to the z Euler angle per arrow press: the up arrow applies -30 and the down
    /// arrow +30.
    /// </summary>
    public const float ROTATION_STEP = 30.0f;
    public GameObject rowsContainer;
    /// <summary>
    /// Static flag, true from Start until onPlayClick clears it before the level is handed to
    /// LevelController.
    /// </summary>
    public static bool isEditor = false;
    /// <summary>
    /// Shared static selection of BurgersGameObject items; selectBall checks Contains first, so
    /// each object appears at most once.
    /// </summary>
    public static ArrayList selectedBalls = new ArrayList();
    /// <summary>
    /// Level number used to build the Level{n}.xml path for open and save, and passed to
    /// LevelController on play.
    /// </summary>
    public static int currentLevel = 1;
    public GameObject ballsQueue;
    public tk2dTextMesh ballsCountText;
    public tk2dTextMesh colorsCountText;
    public tk2dTextMesh levelCountText;
    /// <summary>
    /// Overwritten by both onOpenClick and onSaveClick with the same path pattern.
    /// </summary>
    public static string currentLevelPath;
    public tk2dTextMesh numText;
    public tk2dTextMesh keyText;
    void Start () {
	    isEditor = true;
        GameController.Init();

    }

    void Update()
    {
        #region HandleKeys
        if (Input.GetKeyDown(KeyCode.A))
        {
            // The new row is parented under rowsContainer so that CollectLevelObjects includes its
            // children when saving.
            ChipRow row = GameController.createRow();

            row.transform.parent = rowsContainer.transform;
            BoxCollider boxCollider = row.gameObject.AddComponent<BoxCollider>();
            // Collider width scales with the row's slot count; the x center of 261 is half of the
            // 522 that ReplaceWith uses as the row's far end.
            boxCollider.size = new Vector3(ChipRow.WIDTH_OFFSET * row.ballsCount, 40, 0);
            boxCollider.center = new Vector3(261f, 0, 0);
            UpdateUI();

        }

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            BurgersGameObject ball = onObjectClick();
            // A click that hits no editor object clears the whole selection and returns, skipping
            // the modifier branches and the rest of this frame's key handling.
            if (ball == null)
            {
                unselectBalls();
                UpdateUI();
                return;
            }

            if (Input.GetKey(KeyCode.I))
            {
                if (!selectedBalls.Contains(ball))
                    selectRow(ball.transform.parent.GetComponent<ChipRow>());
                else
                    unselectRow(ball.transform.parent.GetComponent<ChipRow>());
            }

            else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                // Ctrl toggles only the clicked object; passing false makes unselectBall also
                // remove it from the list.
                if (selectedBalls.Contains(ball))
                    unselectBall(ball, false);
                else
                    selectBall(ball);
            }
            else if (Input.GetKey(KeyCode.LeftShift) || (Input.GetKey(KeyCode.RightShift)))
            {
                // Shift adds the object and, when exactly two are selected (for example a plain
                // click on A then a shift-click on B), fills in every object the ray from the
                // first to the second crosses; with three or more selected no fill happens.
                selectBall(ball);
                if (selectedBalls.Count == 2)
                {
                    ArrayList interObjects = intersectBalls((BurgersGameObject)selectedBalls[0],
                        (BurgersGameObject)selectedBalls[1]);
                    foreach (BurgersGameObject obj in interObjects)
                        selectBall(obj);
                }
            }
            else
            {
                // A plain click resets the selection to just the clicked object.
                unselectBalls();
                selectedBalls = new ArrayList();
                selectBall(ball);
            }
            UpdateUI();
        }

        if (Input.GetKeyDown(KeyCode.Delete))
        {
            // Objects are destroyed immediately rather than at the end of the frame, and the list
            // is emptied afterwards, not inside the loop.
            foreach (BurgersGameObject selectedBall in selectedBalls)
            {
                DestroyImmediate(selectedBall.gameObject);
                UpdateUI();
            }
            selectedBalls.Clear();
            UpdateUI();
        }

        // Scrolling moves the camera 70 units vertically. Because of the else-if chain, a right
        // click resets the camera only on frames with no scroll input, setting y to -800 and
        // taking x and z from this editor object.
        if (Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            Camera.main.transform.position -= new Vector3(0, 70, 0);
        }
        else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            Camera.main.transform.position += new Vector3(0, 70, 0);
        }
        else if (Input.GetKeyDown(KeyCode.Mouse1))
        {
            Camera.main.transform.position = new Vector3(transform.position.x, -800f, transform.position.z);
        }

        // Left and right arrows shift the selection by 29 units along x.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MoveSelected(-29f);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            MoveSelected(29f);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            RotateSelected(-ROTATION_STEP);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            RotateSelected(ROTATION_STEP);
        }

        // Each color key recolors the selection and then clears it (see changeColor).
        if (Input.GetKeyDown(KeyCode.R))
            changeColor('R');
        if (Input.GetKeyDown(KeyCode.G))
            changeColor('G');
        if (Input.GetKeyDown(KeyCode.B))
            changeColor('B');
        if (Input.GetKeyDown(KeyCode.Y))
            changeColor('Y');

        if (Input.GetKeyDown(KeyCode.T))
        {
            PlaceRoboBall();
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            PlaceCoreCannon();
        }
        if (Input.GetKeyDown(KeyCode.V))
        {
            PlaceMine();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            PlaceSpikes();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            PlaceSteelBall();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlaceLockBall();
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            PlaceRectTrampoline();
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            PlaceTriangleTrampoline();
        }

        // Z toggles a key inside each selected color burger.
        if (Input.GetKeyDown(KeyCode.Z))
            processKey();

        if (Input.GetKeyDown(KeyCode.H))
            PlaceHotBurger();
        if (Input.GetKeyDown(KeyCode.J))
            PlaceSprite();
        if (Input.GetKeyDown(KeyCode.K))
            PlaceKetchup();
        if (Input.GetKeyDown(KeyCode.L))
            PlacePizza();

        // Q only refreshes the counters.
        if (Input.GetKeyDown(KeyCode.Q))
            UpdateUI();
        #endregion
    }

    private void RotateSelected(float angle)
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            // The angle is added to the current local z rotation, so repeated presses accumulate:
            // three up presses give -90.
            selectedBall.transform.localEulerAngles += new Vector3(0, 0, angle);
        }
    }

    private void MoveSelected(float value)
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            // Movement is along local x, in the coordinates of the object's row.
            selectedBall.transform.localPosition += new Vector3(value, 0);
        }
    }
    /// <summary>
    /// Each Place method follows the same pattern: create one new object per selected item, let
    /// ReplaceWith position it, then let DestroyReplaced remove the originals and clear the
    /// selection.
    /// </summary>
    private void PlacePizza()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = BonusObject.Create<PizzaBonus>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }
    private void PlaceSprite()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = BonusObject.Create<SpriteBonus>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }
    private void PlaceHotBurger()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = BonusObject.Create<HotBurgerBonus>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }
    private void PlaceKetchup()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = BonusObject.Create<KetchupBonus>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }
    private void PlaceRectTrampoline()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            // Obstacle types are created through DifficultObject.Create, while bonus types use
            // BonusObject.Create.
            GameObject obj = DifficultObject.Create<RectTrampoline>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }

    private void PlaceTriangleTrampoline()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = DifficultObject.Create<TriangleTrampoline>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }

    private void PlaceMine()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = DifficultObject.Create<Mine>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }
    private void PlaceSpikes()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = DifficultObject.Create<Spikes>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }
    /// <summary>
    /// Unlike the other Place methods, this clears the selection without destroying the selected
    /// objects, because ReplaceWith already destroys whichever row slots the cannon covers.
    /// </summary>
    private void PlaceCoreCannon()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = DifficultObject.Create<CoreCannon>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        unselectBalls();
    }
    private void PlaceLockBall()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = DifficultObject.Create<LockBall>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }
    private void PlaceRoboBall()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = DifficultObject.Create<RoboBall>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }
    private void PlaceSteelBall()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            GameObject obj = DifficultObject.Create<SteelBall>().gameObject;
            ReplaceWith(obj, selectedBall);
        }
        DestroyReplaced();
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the objects still exist when unselectBalls
    /// restores their color and shell state just afterwards.
    /// </summary>
    private void DestroyReplaced()
    {
        foreach (BurgersGameObject selectedBall in selectedBalls)
        {
            Destroy(selectedBall.gameObject);
        }
        unselectBalls();
    }
    /// <summary>
    /// Puts placedObj where selectedObj sits. Core cannons follow special slot rules, and lock
    /// balls inherit the replaced burger's color.
    /// </summary>
    private void ReplaceWith(GameObject placedObj, BurgersGameObject selectedObj)
    {
        if (placedObj.GetComponent<CoreCannon>() != null)
        {
            // A core cannon fills several slots, so it is placed only when exactly one ball is
            // selected. With more balls selected the created cannon is destroyed.
            if (selectedBalls.Count != 1)
            {
                Destroy(placedObj);
                return;
            }
            ChipRow row = selectedObj.transform.parent.GetComponent<ChipRow>();
            // On the first slot, slots 0 to 3 are destroyed (including the selected ball) and the
            // cannon is placed WALL_OFFSET in from the row origin.
            if (row.GetNumberOfBall(selectedObj) == 0)
            {
                Transform parent = selectedObj.transform.parent;
                for (int i = 0; i < 4; i++)
                {
                    if (row.getBall(i) != null)
                        Destroy(row.getBall(i).gameObject);
                }
                placedObj.transform.parent = parent;
                placedObj.transform.localPosition = Vector3.zero + new Vector3(CoreCannon.WALL_OFFSET, 0, 0);
            }
            else if (row.GetNumberOfBall(selectedObj) == row.ballsCount - 1)
            {
                Transform parent = selectedObj.transform.parent;
                for (int i = 0; i < 4; i++)
                {
                    if (row.getBall(row.ballsCount - 1 - i) != null)
                        Destroy(row.getBall(row.ballsCount - 1 - i).gameObject);
                }
                placedObj.transform.parent = parent;
                placedObj.transform.localPosition = new Vector3(522f, 0, 0) - new Vector3(CoreCannon.WALL_OFFSET, 0, 0);
                placedObj.transform.localScale = new Vector3(-1, 1 , 1);
            }
            else
            {
                // On any middle slot the cannon is discarded and the row is left unchanged.
                Destroy(placedObj);
            }
        }
        else
        {
            // A lock ball takes the color of the color burger it replaces; if it replaces any
            // other type, it keeps its default color.
            if (placedObj.GetComponent<LockBall>() != null)
            {
                ColorBurger colorBurger = selectedObj.GetComponent<ColorBurger>();
                if (colorBurger != null)
                {
                    switch (colorBurger.objectType)
                    {
                        case ColorBurger.ObjectType.BLUE:
                            placedObj.GetComponent<LockBall>().lockColor = LockBall.LockColor.BLUE;
                            break;
                        case ColorBurger.ObjectType.GREEN:
                            placedObj.GetComponent<LockBall>().lockColor = LockBall.LockColor.GREEN;
                            break;
                        case ColorBurger.ObjectType.RED:
                            placedObj.GetComponent<LockBall>().lockColor = LockBall.LockColor.RED;
                            break;
                        case ColorBurger.ObjectType.YELLOW:
                            placedObj.GetComponent<LockBall>().lockColor = LockBall.LockColor.YELLOW;
                            break;
                    }
                    placedObj.GetComponent<LockBall>().UpdateColor();
                }
            }
            // Every non-cannon type takes the replaced object's parent and local position, so it
            // lands in the same row slot.
            placedObj.transform.parent = selectedObj.transform.parent;
            placedObj.transform.localPosition = selectedObj.transform.localPosition;
        }
    }

    private void selectRow(ChipRow row)
    {
        // Selects every child of the row; selectBall skips children that are already selected.
        for (int i = 0; i < row.transform.childCount; i++)
        {
            selectBall(row.transform.GetChild(i).GetComponent<BurgersGameObject>());
        }
    }

    private void unselectRow(ChipRow row)
    {
        for (int i = 0; i < row.transform.childCount; i++)
        {
            unselectBall(row.transform.GetChild(i).GetComponent<BurgersGameObject>(), false);
        }
    }

    /// <summary>
    /// Selected objects are tinted grey and their shell is marked through Key. The Contains check
    /// makes repeated calls a no-op.
    /// </summary>
    private void selectBall(BurgersGameObject ball)
    {
        if (!selectedBalls.Contains(ball))
        {
            ball.GetComponent<tk2dSprite>().color = Color.grey;
            Key.SelectShell(ball);
            selectedBalls.Add(ball);
        }
    }

    private void unselectBalls()
    {
        // Passing true keeps unselectBall from removing items during the foreach, since modifying
        // an ArrayList while enumerating it throws. The list is cleared once after the loop.
        foreach (BurgersGameObject burgersGameObject in selectedBalls)
        {
            unselectBall(burgersGameObject, true);
        }
     
        selectedBalls.Clear();
    }

    /// <summary>
    /// Restores the white tint and shell. With unselectAll set, it leaves list removal to the
    /// caller; objects not in the list are ignored.
    /// </summary>
    private void unselectBall(BurgersGameObject ball, bool unselectAll)
    {
        if (selectedBalls.Contains(ball))
        {
            ball.GetComponent<tk2dSprite>().color = Color.white;
            Key.UnselectShell(ball);
            if (!unselectAll)
                selectedBalls.Remove(ball);
        }
    }

    /// <summary>
    /// Toggles the key of each selected color burger: one is put in when absent and deleted when
    /// present. Objects that are not color burgers are skipped.
    /// </summary>
    private void processKey()
    {
        foreach (BurgersGameObject burgersGameObject in selectedBalls)
        {
            if (burgersGameObject.GetComponent<ColorBurger>() == null)
                continue;
            if (!burgersGameObject.GetComponent<ColorBurger>().containsKey)
            {
                Key.PutIn((ColorBurger)burgersGameObject);
            }
            else
            {
                Key.DeleteKey((ColorBurger)burgersGameObject);
            }
        }
        
    }

       

    /// <summary>
    /// Shows the selection size, the count returned by ColorBurger.getAllExistsColors and the
    /// current level number.
    /// </summary>
    public void UpdateUI()
    {
        ballsCountText.text = selectedBalls.Count.ToString();
        colorsCountText.text = ColorBurger.getAllExistsColors().Count.ToString();
        levelCountText.text = currentLevel.ToString();
    }

    /// <summary>
    /// Only R, G, B and Y reach this method, and any other character would change nothing. The
    /// selection is cleared at the end, so a second color key press does nothing until objects are
    /// reselected.
    /// </summary>
    private void changeColor(char character)
    {
        for (int i = 0; i < selectedBalls.Count; i++)
        {
            var burger = (BurgersGameObject)selectedBalls[i];

            // A lock ball gets its lock color set first; if the same object is also a color
            // burger, its type is set by the switch below.
            if (burger.GetComponent<LockBall>() != null)
            {
                Debug.Log("LockBall");
                LockBall lockBall = burger.GetComponent<LockBall>();
                switch (character)
                {
                    case 'R':
                        lockBall.lockColor = LockBall.LockColor.RED;
                        break;
                    case 'G':
                        lockBall.lockColor = LockBall.LockColor.GREEN;
                        break;
                    case 'B':
                        lockBall.lockColor = LockBall.LockColor.BLUE;
                        break;
                    case 'Y':
                        lockBall.lockColor = LockBall.LockColor.YELLOW;
                        break;
                }
                lockBall.UpdateColor();
            }

                if ( burger.GetComponent<ColorBurger>() == null) 
                    continue;
                ColorBurger colorBurger = burger.GetComponent<ColorBurger>();

            switch (character)
            {
                case 'R':
                    colorBurger.objectType = ColorBurger.ObjectType.RED;
                    colorBurger.UpdateColor();
                    break;
                case 'G':
                    colorBurger.objectType = ColorBurger.ObjectType.GREEN;
                    colorBurger.UpdateColor();
                    break;
                case 'B':
                    colorBurger.objectType = ColorBurger.ObjectType.BLUE;
                    colorBurger.UpdateColor();
                    break;
                case 'Y':
                    colorBurger.objectType = ColorBurger.ObjectType.YELLOW;
                    colorBurger.UpdateColor();
                    break;
            }
        }
        unselectBalls();
        UpdateUI();
    }

    /// <summary>
    /// Casts a ray up to 1000 units from the mouse. It prefers a BurgersGameObject on the hit
    /// collider's parent, covering colliders on child objects, and otherwise uses the collider's
    /// own object, which may return null.
    /// </summary>
    public BurgersGameObject onObjectClick()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000))
        {
            GameObject parent = hit.collider.transform.parent.gameObject;
            if (parent.GetComponent<BurgersGameObject>())
            {
                return parent.GetComponent<BurgersGameObject>();
            }
            return hit.collider.gameObject.GetComponent<BurgersGameObject>();
        }
        return null;
    }

    public ArrayList intersectBalls(BurgersGameObject fromBall, BurgersGameObject toBall)
    {
        // The ray runs from fromBall toward toBall and is limited to their distance, so only
        // colliders between them and at the end are collected.
        Vector3 distance = toBall.transform.position - fromBall.transform.position;
        ArrayList balls = new ArrayList();
        Ray ray = new Ray(fromBall.transform.position, distance.normalized);
        RaycastHit[] raycastAll = Physics.RaycastAll(ray,
                                                     Vector3.Distance(fromBall.transform.position, toBall.transform.position));
        foreach (RaycastHit raycastHit in raycastAll)
        {
            GameObject go = raycastHit.collider.gameObject;
            // A hit on a child collider is resolved to its parent when the child has no
            // BurgersGameObject itself.
            if (go.GetComponent<BurgersGameObject>() == null && go.transform.parent != null)
                go = go.transform.parent.gameObject;
            if ((go.GetComponent<BurgersGameObject>() != null))
            {
                balls.Add(go.GetComponent<BurgersGameObject>());
            }
        }
        return balls;
    }

    /// <summary>
    /// Clears the selection before destroying the children so that no destroyed objects stay in the
    /// selected list.
    /// </summary>
    private void RemoveChilds(Transform parent)
    {
        unselectBalls();
        foreach (Transform transform in parent)
        {
            Destroy(transform.gameObject);
        }
    }

    public void onOpenClick()
    {
        RemoveChilds(rowsContainer.transform);
        // For example, level 3 resolves to Application.dataPath + "/Resources/Levels/Level3.xml".
        // The file is deserialized right away, but placement waits for the coroutine.
        currentLevelPath = Application.dataPath + "/Resources/Levels/Level" + currentLevel + ".xml";
        StartCoroutine(PlaceEntities(OpenLevel(currentLevelPath)));
    }

    IEnumerator PlaceEntities(LevelObjectsEntity levelObjects)
    {
        // Waiting one frame lets the Destroy calls from RemoveChilds take effect before the loaded
        // entities are placed.
        yield return null;
        PlaceOpenedEntities(levelObjects.entities);
        
    }

    public void onSaveClick()
    {
        currentLevelPath = Application.dataPath + "/Resources/Levels/Level" + currentLevel + ".xml";
        SaveLevel(currentLevelPath);
    }

    public void SaveLevel(string path)
    {
        // Wraps every collected entity in one LevelObjectsEntity and writes it to the given path.
        LevelObjectsSerializer.Serialize(
                new LevelObjectsEntity { entities = CollectLevelObjects() },
                    path);
    }

    public LevelObjectsEntity OpenLevel(string path)
    {
        return LevelObjectsSerializer.Deserialize(path, typeof(LevelObjectsEntity));
    }

    /// <summary>
    /// Walks two levels deep, rows and then their children, in hierarchy order. Children without a
    /// BurgersGameObject are not saved.
    /// </summary>
    public List<ObjectEntity> CollectLevelObjects()
    {

        var objects = new List<ObjectEntity>();
        foreach (Transform chipRow in rowsContainer.transform)
        {
            foreach (Transform chipTransform in chipRow)
            {
                BurgersGameObject go = chipTransform.GetComponent<BurgersGameObject>();
                if (go != null)
                {
                    ObjectEntity entity = LevelObjectsEntity.ToObjectEntity(go);
                    objects.Add(entity);
                }
            }
        }
        return objects;
    }

    public void PlaceOpenedEntities(List<ObjectEntity> objects)
    {
        foreach (var objectEntity in objects)
        {
            // LevelParser decides the object type and placement for each loaded entity.
            LevelParser.DetermineObject(objectEntity);
        } 
    }
    public void onPlayClick()
    {
        // The editor flag is cleared before the level is chosen, so that the chosen level runs
        // with isEditor false.
        isEditor = false;
        LevelController.chooseLevel(currentLevel);
    } 
}
