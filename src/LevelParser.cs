/*
 * Turns one saved ObjectEntity into a scene object. The row number comes from lPos.y and the row's
 * parity from whether lPos.x is a multiple of 58; the row is found or created, and oId picks the
 * object type. Whatever creates it, each object ends up as a child of its row at lPos minus the
 * row's local position.
 */
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

public class LevelParser : MonoBehaviour
{
	public static ChipRow CreateOrFindRow(int rowNum, bool isEven)
	{
		// An existing row keeps its parity; isEven only matters when the row is created.
		ChipRow row = GameController.getRow (rowNum);
		if (row == null) {
			row = ChipRow.Create(GameController.instance.rowsContainer.transform, rowNum, isEven);
			// The collider lets the row receive OnMouseDown for the editor. Width is 58 per slot,
			// so 580 for even rows and 522 for odd ones; centered at x 261, it spans 0 to 522 for
			// an odd row and -29 to 551 for an even one.
			BoxCollider bc = row.gameObject.AddComponent<BoxCollider>();
			bc.size = new Vector3(ChipRow.WIDTH_OFFSET * row.ballsCount, 40, 0);
			bc.center = new Vector3(261, 0, 0);
		}
		
		return row;
	}

	public static BurgerGameObjects.BurgersGameObject DetermineObject(ObjectEntity objEntity)
	{
		int rowNumber = ChipRow.ParseNumber (objEntity.lPos, GameController.instance.rowsContainer.transform);
		
		// x 116 leaves remainder 0, giving an even row; x 145 leaves 29, giving an odd one.
		bool isEvenObject = objEntity.lPos.x % ChipRow.WIDTH_OFFSET == 0;
		
		ChipRow row = CreateOrFindRow(rowNumber, isEvenObject);
		// For a row made by ChipRow.Create, relative y becomes lPos.y + rowNum × OFFSET_HEIGHT and
		// z becomes lPos.z + 10, while x is unchanged.
		Vector3 RELATIVE_POSITION = objEntity.lPos - row.transform.localPosition;

		GameObject burger = null;
		
		// aOffs means something different per type: the cannon's timeOffset, the rectangular
		// trampoline's z rotation in degrees, and the triangular trampoline's speed. Every oId
		// must match a case, since burger is dereferenced after the switch.
		switch (objEntity.oId) {
			case BurgerIDColor.HOT_BURGER:
				burger = BurgerGameObjects.BonusObject.Create<BurgerGameObjects.HotBurgerBonus>().gameObject;
				break;
			case BurgerIDColor.KETCHUP:
				burger = BurgerGameObjects.BonusObject.Create<BurgerGameObjects.KetchupBonus>().gameObject;
				break;
			case BurgerIDColor.PIZZA:
				burger = BurgerGameObjects.BonusObject.Create<BurgerGameObjects.PizzaBonus>().gameObject;
				break;
			case BurgerIDColor.SPRITE:
				burger = BurgerGameObjects.BonusObject.Create<BurgerGameObjects.SpriteBonus>().gameObject;
				break;
			case BurgerIDColor.CANNON:
				BurgerGameObjects.CoreCannon cannon = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.CoreCannon>();
				burger = cannon.gameObject;
				cannon.timeOffset = objEntity.aOffs;
				// 522 is 9 × 58; at that x minus WALL_OFFSET, the cannon is mirrored with a
				// negative x scale. Init runs only after timeOffset and the scale are set.
				if (RELATIVE_POSITION.x == 522f - BurgerGameObjects.CoreCannon.WALL_OFFSET)
				{
					burger.transform.localScale = new Vector3(-1, 1, 1);
				}
				cannon.Init();
				break;
			case BurgerIDColor.BLOCKER__RED:
				burger = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.LockBall>().gameObject;
				BurgerGameObjects.LockBall red_lock = burger.GetComponent<BurgerGameObjects.LockBall>();
				red_lock.lockColor = BurgerGameObjects.LockBall.LockColor.RED;
				red_lock.UpdateColor();
				break;
			case BurgerIDColor.BLOCKER__GREEN:
				burger = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.LockBall>().gameObject;
				BurgerGameObjects.LockBall green_lock = burger.GetComponent<BurgerGameObjects.LockBall>();
				green_lock.lockColor = BurgerGameObjects.LockBall.LockColor.GREEN;
				green_lock.UpdateColor();
				break;
			case BurgerIDColor.BLOCKER__BLUE:
				burger = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.LockBall>().gameObject;
				BurgerGameObjects.LockBall blue_lock = burger.GetComponent<BurgerGameObjects.LockBall>();
				blue_lock.lockColor = BurgerGameObjects.LockBall.LockColor.BLUE;
				blue_lock.UpdateColor();
				break;
			case BurgerIDColor.BLOCKER__YELLOW:
				burger = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.LockBall>().gameObject;
				BurgerGameObjects.LockBall yellow_lock = burger.GetComponent<BurgerGameObjects.LockBall>();
				yellow_lock.lockColor = BurgerGameObjects.LockBall.LockColor.YELLOW;
				yellow_lock.UpdateColor();
				break;
			case BurgerIDColor.MINE:
				burger = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.Mine>().gameObject;
				break;
			case BurgerIDColor.RECT_TRAMPO:
				burger = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.RectTrampoline>().gameObject;
				burger.transform.localEulerAngles = new Vector3(0, 0, objEntity.aOffs);
				break;
			case BurgerIDColor.ROBOBALL:
				burger = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.RoboBall>().gameObject;
				break;
			case BurgerIDColor.SPIKES:
				burger = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.Spikes>().gameObject;
				break;
			case BurgerIDColor.STEELBALL:
				burger = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.SteelBall>().gameObject;
				break;
			case BurgerIDColor.TRIAN_TRAMPO:
				BurgerGameObjects.TriangleTrampoline trampoline = BurgerGameObjects.DifficultObject.Create<BurgerGameObjects.TriangleTrampoline>();
				burger = trampoline.gameObject;
				trampoline.speed = objEntity.aOffs;
				trampoline.Init();
				break;
			case BurgerIDColor.GREEN:
				// Color burgers are created already in the row at the relative position, and the
				// lines after the switch set the same values again. Other types are created
				// without position arguments and get placed only there.
				burger = BurgerGameObjects.ColorBurger.Create(RELATIVE_POSITION, row.transform, BurgerGameObjects.ColorBurger.ObjectType.GREEN).gameObject;
				break;
			case BurgerIDColor.RED:
				burger = BurgerGameObjects.ColorBurger.Create(RELATIVE_POSITION, row.transform, BurgerGameObjects.ColorBurger.ObjectType.RED).gameObject;
				break;
			case BurgerIDColor.YELLOW:
				burger = BurgerGameObjects.ColorBurger.Create(RELATIVE_POSITION, row.transform, BurgerGameObjects.ColorBurger.ObjectType.YELLOW).gameObject;
				break;
			case BurgerIDColor.BLUE:
				burger = BurgerGameObjects.ColorBurger.Create(RELATIVE_POSITION, row.transform, BurgerGameObjects.ColorBurger.ObjectType.BLUE).gameObject;
				break;
			case BurgerIDColor.KEY_GREEN:
				burger = BurgerGameObjects.ColorBurger.Create(RELATIVE_POSITION, row.transform, BurgerGameObjects.ColorBurger.ObjectType.GREEN).gameObject;
				// Key variants are ordinary color burgers handed to Key.PutIn.
				Key.PutIn(burger.GetComponent<BurgerGameObjects.ColorBurger>());
				break;
			case BurgerIDColor.KEY_RED:
				burger = BurgerGameObjects.ColorBurger.Create(RELATIVE_POSITION, row.transform, BurgerGameObjects.ColorBurger.ObjectType.RED).gameObject;
				Key.PutIn(burger.GetComponent<BurgerGameObjects.ColorBurger>());
				break;
			case BurgerIDColor.KEY_YELLOW:
				burger = BurgerGameObjects.ColorBurger.Create(RELATIVE_POSITION, row.transform, BurgerGameObjects.ColorBurger.ObjectType.YELLOW).gameObject;
				Key.PutIn(burger.GetComponent<BurgerGameObjects.ColorBurger>());
				break;
			case BurgerIDColor.KEY_BLUE:
				burger = BurgerGameObjects.ColorBurger.Create(RELATIVE_POSITION, row.transform, BurgerGameObjects.ColorBurger.ObjectType.BLUE).gameObject;
				Key.PutIn(burger.GetComponent<BurgerGameObjects.ColorBurger>());
				break;
		}
		burger.transform.parent = row.transform;
		burger.transform.localPosition = RELATIVE_POSITION;
		return burger.GetComponent<BurgerGameObjects.BurgersGameObject>();
	}
}
