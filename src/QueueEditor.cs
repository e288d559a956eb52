/*
 * Runs an in-game level editor. It numbers queue positions as text meshes laid into rows and lets
 * the user select burgers and bonuses with the mouse and modifier keys. Selected objects can be
 * recoloured or swapped for bonuses, and the queue is loaded from and saved to level files. Update
 * polls input every frame and hands off to the selection helpers, which keep the static
 * selectedBalls list in step with the grey tint on each object. RecalculateRows and the AddToRow
 * overloads fill the row returned by GameController.getRow(0), starting a new row with a box
 * collider when it is full. Saving walks the rows through CollectQueue, and opening clears the
 * rows and rebuilds them over several frames in PlaceEntities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using BurgerGameObjects;

public class QueueEditor: MonoBehaviour {
	public GameObject rowsContainer;
	public GameObject ballsQueue;
	public tk2dTextMesh ballsCountText;
	public tk2dTextMesh colorsCountText;
	public tk2dTextMesh levelCountText;
	/// <summary>
	/// Full path of the level file last opened; only onOpenClick sets it.
	/// </summary>
	public static string currentLevelPath;
	/// <summary>
	/// Selection shared by every QueueEditor instance; each entry is tinted grey, and entries leave
	/// through unselectBall or are cleared by unselectBalls.
	/// </summary>
	public static ArrayList selectedBalls = new ArrayList ();
	/// <summary>
	/// Level number used to build the open path and set again by SaveLevel; it starts at 1.
	/// </summary>
	public static int currentLevel = 1;
	public int BALLS_PER_BONUS = 10;
	public tk2dTextMesh numText;
	public tk2dTextMesh keyText;
	/// <summary>
	/// Target number of numbered positions; RecalculateRows adds or strips text meshes to move
	/// toward it, and the minus buttons keep it at 1 or more.
	/// </summary>
	public int QUEUE_SIZE;
	// Parameters for level saving
	public GameObject scorePanel;
	public StarsTuner starsTuner;

	public GameObject ballsPerBonusPanel;
	public tk2dTextMesh ballsPerBonusText;
	void Awake(){
		// The editor flag is set before GameController.Init runs.
		LevelEditor.isEditor = true;
		GameController.Init ();
	}


	public void CreateRows(int count){
		int bursgerCount = 0;

		foreach (Transform child in rowsContainer.transform) {
			if(child.GetComponent<ChipRow>()!=null){
				bursgerCount+=child.transform.childCount;
			}
		}

	}
	public void CreateEnumerateRow(){
		GameController.createFirstRow (true);
	}
	/// <summary>
	/// Clones the numText template as a slot label with a translucent green tint; the caller places
	/// it in a row.
	/// </summary>
	public tk2dTextMesh createText(string text){
		tk2dTextMesh mesh  = Instantiate(numText) as tk2dTextMesh;

		mesh.text = text;
		mesh.color = new Color (0.4f,0.7f,0.5f,0.6f);

		return mesh;
	}

	private void CheckForZeroPoints() {
		string path = Application.dataPath + "/Resources/Levels/";
		Level level;
		// Opens LevelPrefs1 to LevelPrefs99 under Resources/Levels and prints a message for each
		// level whose first-star score is 0.
		for (int i = 1; i < 100; i++) {
			level = OpenLevel (path + @"LevelPrefs" + i + ".xml");
			if (level.firstStarScore == 0) {
				print ("Error: level №" + i + " has zero score for first star");
			}
		}
	}
	void Update(){

		if (Input.GetKeyDown (KeyCode.F1)) {
			scorePanel.SetActive (!scorePanel.activeSelf);
		}
		if (Input.GetKeyDown (KeyCode.F3)) {
			CheckForZeroPoints ();
		}
		if (Input.GetKeyDown (KeyCode.F2)) {
			ballsPerBonusPanel.SetActive (!ballsPerBonusPanel.activeSelf);
		}
		if(Input.GetKeyDown(KeyCode.Mouse0)){
			BurgersGameObject ballSelected = onObjectClick();
			if(ballSelected == null){
				unselectBalls();
				UpdateUI();
				return;
			}

			if(Input.GetKey(KeyCode.I)){
				if(!selectedBalls.Contains(ballSelected)){
					// The row is two levels up, because a burger sits under a numbered text mesh,
					// which sits in the ChipRow.
					selectRow(ballSelected.transform.parent.parent.GetComponent<ChipRow>());
				}else{
					unselectRow(ballSelected.transform.parent.parent.GetComponent<ChipRow>());
				}
				
			}else if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)){
				if(selectedBalls.Contains(ballSelected)){
					unselectBall(ballSelected, false);
				}else{
					selectBall(ballSelected);
				}
			}else if(Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift)){
				selectBall(ballSelected);

				// Only the Shift-click that brings the selection to two triggers the line fill;
				// selectBall skips entries already present, so nothing is added twice.
				if(selectedBalls.Count == 2){
					ArrayList balls = intersectBalls(selectedBalls[0] as BurgersGameObject, selectedBalls[1] as BurgersGameObject);
					foreach(BurgersGameObject ball in balls){
						selectBall(ball);
					}
				}

			}else{
				unselectBalls();
				selectedBalls = new ArrayList(); 
				selectBall(ballSelected);
			}

			UpdateUI();
		}
		if(Input.GetKeyDown(KeyCode.Delete)){
			// The list is cleared after the loop rather than inside it, since changing an
			// ArrayList while enumerating it throws.
			foreach(BurgersGameObject ball in selectedBalls){
				DestroyImmediate(ball.gameObject);
				UpdateUI();
			}
			selectedBalls.Clear();

			UpdateUI();
		}
		// The wheel pans the camera 70 units down or up on each frame it reports movement; right
		// click, checked only while the wheel is idle, resets the camera to y -800 at this
		// object's x and z.
		if (Input.GetAxis("Mouse ScrollWheel") < 0 ) // back
		{
			Camera.main.transform.position = Camera.main.transform.position - new Vector3(0, 70, 0);
		} else if (Input.GetAxis("Mouse ScrollWheel") > 0 ) 
		{
			Camera.main.transform.position = Camera.main.transform.position + new Vector3(0, 70, 0);
		}
		else if(Input.GetKeyDown(KeyCode.Mouse1)){
			Camera.main.transform.position = new Vector3(transform.position.x, -800, transform.position.z);
		}

		// R, G, B and Y recolour selected ColorBurgers; H, J, K and L swap each selected object
		// for a hot burger, Sprite, ketchup or pizza bonus.
		if(Input.GetKeyDown(KeyCode.R)){
			changeColor('R');
		}
		if(Input.GetKeyDown(KeyCode.G)){
			changeColor('G');
		}
		if(Input.GetKeyDown(KeyCode.B)){
			changeColor('B');
		}
		if(Input.GetKeyDown(KeyCode.Y)){
			changeColor('Y');
		}
		if(Input.GetKeyDown(KeyCode.H)){
			PlaceHotBurger();
		}
		if(Input.GetKeyDown(KeyCode.J)){
			PlaceSprite();
		}
		if(Input.GetKeyDown(KeyCode.K)){
			PlaceKetchup();
		}
		if(Input.GetKeyDown(KeyCode.L)){
			PlacePizza();
		}


	}


	/**
	 * 
	 *  BURGER PLACE TRANSMUTATION
	 * 
	 * 
	 * */
	private void PlacePizza(){
		foreach(BurgersGameObject ball in selectedBalls){
			ReplaceWith(BonusObject.Create<PizzaBonus>().gameObject, ball);
		}
		DestroyReplaced();
	}
	private void PlaceSprite(){
		foreach(BurgersGameObject ball in selectedBalls){
			ReplaceWith(BonusObject.Create<SpriteBonus>().gameObject, ball);
		}
		DestroyReplaced();
	}
	private void PlaceHotBurger(){
		foreach(BurgersGameObject ball in selectedBalls){
			ReplaceWith(BonusObject.Create<HotBurgerBonus>().gameObject, ball);
		}
		DestroyReplaced();
	}
	private void PlaceKetchup(){
		foreach(BurgersGameObject ball in selectedBalls){
			ReplaceWith(BonusObject.Create<KetchupBonus>().gameObject, ball);
		}
		DestroyReplaced();
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the selection can still be walked here
	/// before unselectBalls clears it.
	/// </summary>
	private void DestroyReplaced(){
		foreach(BurgersGameObject ball in selectedBalls){
			Destroy(ball.gameObject);
		}
		unselectBalls();
	}
	/// <summary>
	/// Puts the new object under the same parent and at the same local position as the one it
	/// replaces; the old object is left for DestroyReplaced.
	/// </summary>
	private void ReplaceWith(GameObject placedObj, BurgersGameObject selectedObj){
		placedObj.transform.parent = selectedObj.transform.parent;
		placedObj.transform.localPosition = selectedObj.transform.localPosition;
	
	}



	/**
	 * 
	 *  SELECTION
	 * 
	 * 
	 * */
	private void selectRow(ChipRow row){
		foreach(BurgersGameObject ball in row.GetComponentsInChildren<BurgersGameObject>()){
			selectBall(ball);
		}
	}
	private void unselectRow(ChipRow row){
		foreach(BurgersGameObject ball in row.GetComponentsInChildren<BurgersGameObject>()){
			unselectBall(ball, false);
		}
	}
	/// <summary>
	/// Adds only burgers not yet selected, so row and line selection can call it freely without
	/// duplicating entries.
	/// </summary>
	private void selectBall(BurgersGameObject ball){
		if(!selectedBalls.Contains(ball)){
			ball.GetComponent<tk2dSprite>().color = Color.grey;
			Key.SelectShell(ball);
			selectedBalls.Add(ball);
		}
		
	}
	private void unselectBalls(){
		foreach(BurgersGameObject ball in selectedBalls){
			unselectBall(ball, true);
		}
		selectedBalls.Clear();
	}

	/// <summary>
	/// With unselectAll true the entry stays in the list because unselectBalls is still enumerating
	/// it; that caller clears the list when its loop ends.
	/// </summary>
	private void unselectBall(BurgersGameObject ball, bool unselectAll){
		if(selectedBalls.Contains(ball)){
			ball.GetComponent<tk2dSprite>().color = Color.white;
			Key.UnselectShell(ball);
			if(!unselectAll){
				selectedBalls.Remove(ball);
			}
		}
	}


	/// <summary>
	/// Toggles the Key marker on each selected ColorBurger, calling Key.PutIn when containsKey is
	/// false and Key.DeleteKey when it is true; other objects are skipped.
	/// </summary>
	private void processKey(){
		foreach(BurgersGameObject ball in selectedBalls){
			if(ball.GetComponent<ColorBurger>()==null){
				continue;
			}
			if(!ball.GetComponent<ColorBurger>().containsKey){
				Key.PutIn((ColorBurger)ball);
			}else{
				Key.DeleteKey((ColorBurger)ball);
			}
		}
	}

	public void UpdateUI(){
		ballsCountText.text = selectedBalls.Count+"";
		levelCountText.text = currentLevel+"";
	}

	/// <summary>
	/// Only ColorBurger components are recoloured; bonuses in the selection are skipped, and the
	/// whole selection is dropped afterwards.
	/// </summary>
	private void changeColor(char character){
		for(int i=0; i<selectedBalls.Count; i++){
			BurgersGameObject obj = (BurgersGameObject)selectedBalls[i];
			if(obj.GetComponent<ColorBurger>()==null){
				continue;
			}
			ColorBurger burger = obj.GetComponent<ColorBurger>();


			switch(character){

			case 'R':
				burger.objectType = ColorBurger.ObjectType.RED;
				burger.UpdateColor();
				break;
			case 'G':
				burger.objectType = ColorBurger.ObjectType.GREEN;
				burger.UpdateColor();
				break;
			case 'B':
				burger.objectType = ColorBurger.ObjectType.BLUE;
				burger.UpdateColor();
				break;
			case 'Y':
				burger.objectType = ColorBurger.ObjectType.YELLOW;
				burger.UpdateColor();
				break;
			}
		}
		unselectBalls();

		UpdateUI();
	}


	public void ButtonPlus1Click(){
		QUEUE_SIZE++;
		RecalculateRows ();
	}
	public void ButtonMinus1Click(){
		// Keeps QUEUE_SIZE at 1 or more.
		if(QUEUE_SIZE<2){
			return;
		}
		QUEUE_SIZE--;
		RecalculateRows ();
	}
	
	public void ButtonPlus10Click(){
		QUEUE_SIZE+=10;
		RecalculateRows ();
	}
	public void ButtonMinus10Click(){

		// Steps down only while the result stays at 1 or more: 11 becomes 1, but 10 is left as it
		// is.
		if(QUEUE_SIZE<=10){
			return;
		}
		QUEUE_SIZE-=10;
		RecalculateRows ();
	}


	public void Plus1BallPerBonus(){
		BALLS_PER_BONUS++;
		ballsPerBonusText.text = BALLS_PER_BONUS+"";
	}
	public void Minus1BallPerBonus(){
		// Keeps BALLS_PER_BONUS at 1 or more.
		if(BALLS_PER_BONUS <= 1){
			return;
		}
		BALLS_PER_BONUS--;
		ballsPerBonusText.text = BALLS_PER_BONUS+"";
	}

	/// <summary>
	/// Brings the number of positions toward QUEUE_SIZE. Growing fills row 0 and starts a new row
	/// with a collider once it has no free slot; shrinking strips positions from the end of row 0.
	/// Example with 8-slot rows: 20 positions exist, QUEUE_SIZE is 25 and row 0 holds 6, so labels
	/// 20 and 21 go into slots 6 and 7, then a new row gets 22 to 24. Each loop stops after at most
	/// 100 passes.
	/// </summary>
	public void RecalculateRows(){
		int allTexftMeshes = getAllPositionsCount ();
		int toFill = QUEUE_SIZE - allTexftMeshes;
		int safeRangeIterations = 100;
		if (toFill > 0) {
			while (allTexftMeshes < QUEUE_SIZE && safeRangeIterations > 0) {
				safeRangeIterations--;
				ChipRow row = GameController.getRow (0);
				if (row == null || row.ballsCount - getAllTextMeshesInChildCount (row.transform) <= 0) {
					row = GameController.createEmptyRow ();
					PlaceBoxColliderInRow (row);
				}
				toFill = AddToRow (row, ref allTexftMeshes, toFill);
			}


		} else if (toFill < 0) {
			while (allTexftMeshes > QUEUE_SIZE && safeRangeIterations > 0) {
				safeRangeIterations--;
				toFill = RemoveFromRow (GameController.getRow (0), toFill);
			}

		}	
	}


	/// <summary>
	/// Free slots are ballsCount minus the labels already present, and each label goes to index
	/// ballsCount minus the free slots still left, so the free slots are filled in order. Each
	/// placement advances current and lowers counts, and the return value is how many positions are
	/// still to add.
	/// </summary>
	public int AddToRow(ChipRow row, ref int current, int counts){
		
		int safeRangeIterations = 100;
		
		for(int ballsCount = row.ballsCount - getAllTextMeshesInChildCount(row.transform); ballsCount > 0 && counts > 0 &&safeRangeIterations>0; ballsCount--, counts--){ // minus burgers in row, and minus counts at all
			safeRangeIterations--;
			row.PlaceInRow(createText((current++).ToString()).gameObject, row.ballsCount - ballsCount);
		}


		return counts;
	}
	
	
	/// <summary>
	/// Removes positions from the end of the row while counts is negative, raising counts by one
	/// each time. Burgers under a position are unselected first so the selection holds no destroyed
	/// objects. An emptied row is destroyed, GameController.ShiftUp(true) is called, and the method
	/// returns at once.
	/// </summary>
	public int RemoveFromRow(ChipRow row, int counts){
		
		int safeRangeIterations = 100;
		
		int restCount = getAllTextMeshesInChildCount (row.transform);
		while(restCount>0 && counts < 0 && safeRangeIterations>0){
			safeRangeIterations --;
			foreach(BurgersGameObject ball in row.transform.GetChild(restCount-1).GetComponentsInChildren<BurgersGameObject>()){
				unselectBall(ball, false);
			}
			Destroy(row.transform.GetChild(restCount-1).gameObject);
			restCount--;
			counts++;

			if(restCount == 0){
				Destroy(row.gameObject);
				GameController.ShiftUp(true);
				return counts;
			}
		}

		return counts;
	}
	
	

	

	
	/// <summary>
	/// Sums position labels over every ChipRow child of the container; other children are ignored.
	/// </summary>
	public int getAllPositionsCount(){
		int count = 0;
		foreach (Transform row in rowsContainer.transform) {
			if(row.GetComponent<ChipRow>()!=null){
				count+= getAllTextMeshesInChildCount(row);

			}
		}
		return count;
		
	}
	
	/// <summary>
	/// Counts only direct children that carry a tk2dTextMesh, which are the numbered positions, not
	/// the burgers nested beneath them.
	/// </summary>
	public int getAllTextMeshesInChildCount(Transform parent){
		int textMeshes = 0;
		foreach(Transform row in parent.transform){
			if(row.GetComponent<tk2dTextMesh>()!=null){
				textMeshes++;
			}
		}
		return textMeshes;
	}

	/// <summary>
	/// Gives the row a collider WIDTH_OFFSET wide per slot and 40 high.
	/// </summary>
	public void PlaceBoxColliderInRow(ChipRow row){
		  
		BoxCollider collider = row.gameObject.AddComponent<BoxCollider>();
		collider.size = new Vector3(ChipRow.WIDTH_OFFSET*row.ballsCount, 40, 0);
		collider.center = new Vector3(261, 0, 0);
			
	}



	/// <summary>
	/// Casts a ray of up to 1000 units from the pointer. A collider whose parent has a
	/// BurgersGameObject resolves to that parent; otherwise the hit object's own component is
	/// returned, which is null when it has none.
	/// </summary>
	public BurgersGameObject onObjectClick(){
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		Debug.DrawRay(ray.origin, ray.direction);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit, 1000)){

			if(hit.collider.transform.parent.GetComponent<BurgersGameObject>()){
				return hit.collider.transform.parent.GetComponent<BurgersGameObject>();
			}else{
				return hit.collider.gameObject.GetComponent<BurgersGameObject>();
			}

		}
		return null;
	}

	/// <summary>
	/// Gathers every object hit along the line from one burger's position to the other's, stepping
	/// up one parent when a child collider is hit.
	/// </summary>
	public ArrayList intersectBalls(BurgersGameObject fromBall, BurgersGameObject toBall){

		Vector3 direction = toBall.transform.position - fromBall.transform.position;

		ArrayList selectedObjects = new ArrayList();

		Ray ray = new Ray(fromBall.transform.position, direction.normalized);
		foreach(RaycastHit hit in Physics.RaycastAll(ray, Vector3.Distance(fromBall.transform.position, toBall.transform.position))){
			GameObject go = hit.collider.gameObject;
			if(go.GetComponent<BurgersGameObject>()==null && go.transform.parent!=null){
				go = go.transform.parent.gameObject;
			}
			if(go.GetComponent<BurgersGameObject>()!=null){
				selectedObjects.Add(go.GetComponent<BurgersGameObject>());
			}
		}
		return selectedObjects;
	}

	/// <summary>
	/// Builds the saved queue from the highest row index down to 0, slot by slot. A slot's first
	/// child gives a ColorBurger or bonus type code, and a slot with no child is saved as
	/// BurgerIDColor.RANDOM. The container's child count serves as the row count.
	/// </summary>
	public List<int> CollectQueue(){
		List<int> queue = new List<int>();
		for(int i = rowsContainer.transform.childCount-1; i>=0; i--){
			foreach(Transform ball in GameController.getRow(i).transform){
				if(ball.childCount > 0){
					if(ball.GetChild(0).GetComponent<ColorBurger>()!=null){
						queue.Add((int)ball.GetChild(0).GetComponent<ColorBurger>().objectType);
					}else if(ball.GetChild(0).GetComponent<BonusObject>()!=null){
						queue.Add((int)ball.GetChild(0).GetComponent<BonusObject>().objectType);
					}
				}else{
					queue.Add (BurgerIDColor.RANDOM);
				}

			}
		}
		return queue;
	}

	/// <summary>
	/// The selection is cleared first so it holds no references to the objects about to be
	/// destroyed.
	/// </summary>
	private void RemoveChilds(Transform parent){
		unselectBalls ();
		foreach(Transform child in parent){
			Destroy (child.gameObject);
		}
	}
 
	/// <summary>
	/// Loads LevelPrefs&lt;currentLevel&gt;.xml, clears the rows, copies the queue length, bonus
	/// size and star scores, then rebuilds the positions in a coroutine.
	/// </summary>
	public void onOpenClick(){
		currentLevelPath = Application.dataPath + "/Resources/Levels/LevelPrefs" + currentLevel + ".xml";
		Level level = OpenLevel(currentLevelPath);
		RemoveChilds(rowsContainer.transform);
		QUEUE_SIZE = level.queue.Length;
		BALLS_PER_BONUS = level.ballsCountForBonus;
		ballsPerBonusText.text = BALLS_PER_BONUS+"";
		starsTuner.Init(new int[]{level.firstStarScore, level.secondStarScore, level.thirdStarScore});
		StartCoroutine(PlaceEntities(level.queue));
	}
	
	IEnumerator PlaceEntities(int[] queue){
		// Waiting one frame lets the rows destroyed by RemoveChilds disappear, since Destroy takes
		// effect at the end of the frame, before new rows are looked up.
		yield return null;

		int total = queue.Length;
		Queue<int> burgersQueue = new Queue<int>();
		int i=0;
		while(i<queue.Length){
			burgersQueue.Enqueue(queue[i]);
			i++;
		}

		// Fills one row per 0.01 s step, starting a new row with a collider whenever row 0 is
		// missing or full.
		while(burgersQueue.Count > 0){
			yield return new WaitForSeconds(0.01f);
			ChipRow row = GameController.getRow(0);
			if(row == null || row.ballsCount - getAllTextMeshesInChildCount (row.transform) <= 0){
				row = GameController.createEmptyRow();
				PlaceBoxColliderInRow(row);			
			}
			AddToRow(burgersQueue, row, total);

		}
	}

	/// <summary>
	/// Each label shows the index of the code it holds: before the dequeue, total minus the
	/// remaining count is that index, so with 69 codes the first label is 0 and the last 68. Colour
	/// codes get a ColorBurger under the label and bonus codes a bonus; any other code, such as
	/// RANDOM, leaves the label bare.
	/// </summary>
	public void AddToRow(Queue<int> queue, ChipRow row, int total){
		for(int i=0; i < row.ballsCount; i++){
			if(queue.Count == 0){
				break;
			}
			tk2dTextMesh text = createText((total- queue.Count)+"");
			int code = queue.Dequeue();

			row.PlaceInRow(text.gameObject, i);

			switch(code){
			case BurgerIDColor.BLUE:
				ColorBurger.Create(Vector3.zero, text.transform, ColorBurger.ObjectType.BLUE);
				break;
			case BurgerIDColor.GREEN:
				ColorBurger.Create(Vector3.zero, text.transform, ColorBurger.ObjectType.GREEN);
				break;
			case BurgerIDColor.RED:
				ColorBurger.Create(Vector3.zero, text.transform, ColorBurger.ObjectType.RED);
				break;
			case BurgerIDColor.YELLOW:
				ColorBurger.Create(Vector3.zero, text.transform, ColorBurger.ObjectType.YELLOW);
				break;

			case BurgerIDColor.KETCHUP:
				KetchupBonus ketchup = BonusObject.Create<KetchupBonus>(Vector3.zero, row);
				ketchup.transform.parent = text.transform;
				ketchup.transform.localPosition = Vector3.zero;
				break;
			case BurgerIDColor.PIZZA:
				PizzaBonus pizza = BonusObject.Create<PizzaBonus>(Vector3.zero, row);
				pizza.transform.parent = text.transform;
				pizza.transform.localPosition = Vector3.zero;
				break;
				
			case BurgerIDColor.HOT_BURGER:
				
				HotBurgerBonus hotburger = BonusObject.Create<HotBurgerBonus>(Vector3.zero, row);
				hotburger.transform.parent = text.transform;
				hotburger.transform.localPosition = Vector3.zero;
				break;
			case BurgerIDColor.SPRITE:
				
				SpriteBonus sprite = BonusObject.Create<SpriteBonus>(Vector3.zero, row);
				sprite.transform.parent = text.transform;
				sprite.transform.localPosition = Vector3.zero;
				break;
			}
		}
	}
	
	public void onSaveClick(){
		SaveLevel(currentLevel);
	}

	/// <summary>
	/// Stores number as the current level and writes the bonus size, the first three stars' current
	/// scores and the collected queue.
	/// </summary>
	public void SaveLevel(int number){
		currentLevel = number;

		LevelSerializer.Serialize(new Level{
			number = number,
			ballsCountForBonus = BALLS_PER_BONUS,
			firstStarScore = starsTuner.stars[0].scoreValue,
			secondStarScore = starsTuner.stars[1].scoreValue,
			thirdStarScore = starsTuner.stars[2].scoreValue,
			queue = CollectQueue().ToArray()
		});
	}

	/// <summary>
	/// Writes levels 1 to 99 with fixed defaults: 10 balls per bonus, star scores of 100, 500 and
	/// 1000, and a queue of 69 RANDOM entries.
	/// </summary>
	public void GenerateEmptyLevelPrefs(){
		for(int i=1; i<100; i++){

		
			Level level = new Level();
			level.number = i;
			level.ballsCountForBonus = 10;
			level.firstStarScore = 100;
			level.secondStarScore = 500;
			level.thirdStarScore = 1000;
			int[] empty = new int[69];
			for(int j=0;j<empty.Length; j++){
				empty[j] = BurgerIDColor.RANDOM;
			}
			level.queue = empty;

			LevelSerializer.Serialize(level);
		}


	}

	public Level OpenLevel(string path){

		return LevelSerializer.Deserialize(path, typeof(Level));
	}



}
