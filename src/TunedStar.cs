/*
 * A draggable marker whose horizontal position encodes a score. Mouse down and up set isDown,
 * which StarsTuner reads to move the star. Block pins the star at a limit and records the side,
 * and UpdatePosition then ignores pointer moves past that side.
 */
using UnityEngine;

public class TunedStar : MonoBehaviour {


	private StarsTuner tuner;
	private tk2dSprite backgroundSprite;




	public TunedStar nextStar;




	[HideInInspector]
	public bool isDown;




	public enum BlockType{LEFT, RIGHT, NONE}


	public tk2dTextMesh textMesh;
	public int number;

	[HideInInspector]
	public int scoreValue;

	public bool clickable = true;

	[HideInInspector]
	public BlockType blockType = BlockType.NONE;
	void Start () {
		backgroundSprite = GetComponent<tk2dSprite> ();
	}
	

	void Update () {
		// Recomputed every frame from x and truncated, so SCORE 1000 at x 126 gives 500; this
		// overwrites the value set by UpdatePositionByValue.
		scoreValue = (int)((StarsTuner.SCORE*transform.localPosition.x)/StarsTuner.BAR_WIDTH);

		textMesh.text = scoreValue+"";
	}


	/*
	 * 
	 *  MOVEMENT
	 * 
	 * */
	#region
	public void Block(BlockType type, float blockPosition){
		transform.localPosition = new Vector3 (blockPosition, transform.localPosition.y, transform.localPosition.z);
		blockType = type;
	}


	public void UpdatePosition(Vector3 position){
		// The star moves when it is unblocked, or when the pointer has come back inside a LEFT or
		// RIGHT limit, which also clears the block.
		if (blockType == BlockType.LEFT && position.x >= transform.position.x || blockType == BlockType.RIGHT && position.x <= transform.position.x || blockType == BlockType.NONE) {
			transform.position = new Vector3 (position.x, transform.position.y, transform.position.z);
			blockType = BlockType.NONE;
		}
	}

	public void UpdatePositionByValue(int value){
		transform.localPosition = new Vector3(value*(float)StarsTuner.BAR_WIDTH/StarsTuner.SCORE, transform.localPosition.y, transform.localPosition.z);
		scoreValue = value;
	}


	public void ToZero(){
		transform.localPosition = new Vector3 (0, transform.localPosition.y, transform.localPosition.z);
	}
	#endregion



	void OnMouseDown(){
		if(!clickable){
			return;
		}
		Select ();
	}

	void OnMouseUp(){
		if (!clickable) {
			return;
		}
		 
		Unselect ();
		// Releasing clears any block so the next drag starts free.
		blockType = BlockType.NONE;
	}

	public void Select(){
		isDown = true;
		backgroundSprite.color = Color.gray;
		
	}
	
	public void Unselect(){
		isDown = false;
		backgroundSprite.color = Color.white;
	}

}
