/*
 * Manages one horizontal row of grid slots spaced 58 units apart; odd rows start 29 units in and
 * have 9 slots, while even rows have 10. Create makes an empty, positioned row, CreateRow fills
 * every slot with a random color, and the lookups convert between slot index and local x.
 */
using UnityEngine;
using BurgerGameObjects;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoRuntimeSpriteController")]
public class ChipRow : MonoBehaviour
{
	public const int MAX_BALLS_PER_ROW = 10;
	public const float WIDTH_OFFSET = 58, UNEVEN_OFFSET = 29;
	
	public int
		ballsCount;
	
	public int number;
	public bool isEven;
	
	/// <summary>
	/// Static, so shared between rows; CreateRow resets it before each fill.
	/// </summary>
	private static float lastPosition = 0;
	
	public ChipRow CreateRow( bool isEvenRow)
	{
		isEven = isEvenRow;
		if (isEvenRow)
		{
			lastPosition = 0;
			ballsCount = MAX_BALLS_PER_ROW;
		}
		else
		{
			// Odd-row slots sit at 29, 87 and so on, up to 29 + 8 × 58 = 493.
			lastPosition = UNEVEN_OFFSET;
			ballsCount = 9;
		}
		
		for(int i = 0; i < ballsCount; i++)
		{
			createColorBall(new Vector3(lastPosition, 0, 0));
			lastPosition += WIDTH_OFFSET;
		}
		return this;
	}
	
	public ChipRow PlaceInRow(GameObject gameObj, int position)
	{
		//a TextMesh should be assigned the object's name
		if (gameObj.GetComponent<tk2dTextMesh>() != null)
		{
			gameObj.name = gameObj.GetComponent<tk2dTextMesh>().text;
		}

		float offset;
		if (isEven)
			offset = 0; 
		else 
			offset = ChipRow.UNEVEN_OFFSET;
		
		gameObj.transform.parent = transform;
		gameObj.transform.localPosition = new Vector3(offset + WIDTH_OFFSET * position,0, 0);
		return this;
	}
	
	public static ChipRow Create(Transform parent, int rowNum, bool isEven)
	{
		GameObject go = new GameObject("Row" + rowNum);
		ChipRow row = go.AddComponent<ChipRow>();
		row.number = rowNum;
		row.transform.parent = parent;
		// Rows stack downward, OFFSET_HEIGHT apart, at z -10; no balls are added here.
		row.transform.localPosition = new Vector3(0, -rowNum * GameController.OFFSET_HEIGHT, -10);
		row.isEven = isEven;
		row.ballsCount = row.isEven ? MAX_BALLS_PER_ROW : 9;
		
		return row;
	}
	
	public int calculateBonusBallPosition()
	{
		// The upper bound is exclusive, giving 0 to ballsCount - 1.
		return Random.Range(0, ballsCount);
	}
	
	private ColorBurger createColorBall(Vector3 position)
	{
		return ColorBurger.Create(position, transform, ColorBurger.GenerateBurgerColor());
	}
	
	public BurgersGameObject findByPosition(Vector3 position)
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			// Vector3 == tolerates tiny float differences, unlike the plain x comparison in
			// getBall.
			if (transform.GetChild(i).transform.localPosition == position)
			{
				return transform.GetChild(i).GetComponent<BurgersGameObject>();
			}
		}
		return null;
	}
	
	void OnMouseDown()
	{
		// Editor tool: acts only with P held while LevelEditor.isEditor is set.
		if (!Input.GetKey(KeyCode.P))
		{
			return;
		}
		
		if (!LevelEditor.isEditor)
		{
			return;
		}
		
		LevelEditor editor = Camera.main.GetComponent<LevelEditor>();

		
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		
		float offset = isEven ? 0 : ChipRow.UNEVEN_OFFSET;
		// Snaps to the nearest slot. In an odd row, mouse x 100 gives (100 - 29) / 58 = 1.22,
		// which rounds to 1; the test gives |42 - 29| = 13 ≤ 29, so the slot at 87 is used.
		int nearestBurgerNum = Mathf.RoundToInt((mousePos.x - offset) / ChipRow.WIDTH_OFFSET);
		if (Mathf.Abs(Mathf.Abs(nearestBurgerNum * ChipRow.WIDTH_OFFSET - mousePos.x) - offset) <= ChipRow.UNEVEN_OFFSET)
		{
			float xPosition = offset + nearestBurgerNum * ChipRow.WIDTH_OFFSET;
			// An occupied slot is left alone; a text marker at that x receives the burger as a
			// child at its origin.
			if (findByPosition(new Vector3(xPosition, 0, 0)) != null)
			{
				return;
			}

			tk2dTextMesh marker = getPositionMarker(xPosition);
			if (marker != null)
			{
				ColorBurger.Create(new Vector3(0,0,0), marker.transform, ColorBurger.GenerateBurgerColor());
			}
			else
			{
				ColorBurger.Create(new Vector3(xPosition, 0, 0), transform, ColorBurger.GenerateBurgerColor());
			}	
		}
	}
	
	public BurgersGameObject getBall(int num)
	{
		foreach(Transform child in transform)
		{	
			float offset = isEven ? 0 : ChipRow.UNEVEN_OFFSET;	
			Vector3 position = child.transform.localPosition;
			if (position.x == num * WIDTH_OFFSET + offset)
			{
				return child.GetComponent<BurgersGameObject>();
			}
		}
		return null;
	}
	
	public tk2dTextMesh getPositionMarker(float xPosition)
	{
		foreach(Transform child in transform)
		{	
			float offset = isEven ? 0 : ChipRow.UNEVEN_OFFSET;	
			Vector3 position = child.transform.localPosition;
			if (position.x == xPosition && child.GetComponent<tk2dTextMesh>() != null)
			{
				return child.GetComponent<tk2dTextMesh>();
			}
		}
		return null;
	}
	
	public int GetNumberOfBall(BurgersGameObject ball)
	{
		float offset = isEven ? 0 : ChipRow.UNEVEN_OFFSET;
		// Truncates: x 87 in an odd row gives (87 - 29) / 58 = 1.
		int num = (int)((ball.transform.localPosition.x - offset) / ChipRow.WIDTH_OFFSET);
		return num;
	}
	
	public static int ParseNumber(Vector3 position, Transform rowsContainer)
	{
		// The row comes from height alone, truncated toward zero: y of -2 × OFFSET_HEIGHT gives 2.
		return Mathf.Abs((int) (position.y / GameController.OFFSET_HEIGHT));
	}
}
