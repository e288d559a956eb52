/*
 * Keeps the ChipRow objects under rowsContainer numbered and stacked OFFSET_HEIGHT apart. AddRow
 * pushes every row down one step and adds a fresh row, and ReshapeRows closes gaps in the
 * numbering by moving later rows back up. The static instance is set in Start.
 */
using UnityEngine;
using System.Collections.Generic;
public class RowConstructor : MonoBehaviour {
	public const float OFFSET_HEIGHT = 49.0f;
	public GameObject rowsContainer;

	public static RowConstructor instance;
	void Start () {
		instance = this;
	}


	public ChipRow AddRow(){
		DeposeRows(GetAllRows(), 1);
		GameObject rowGameObject = new GameObject ("Row0");
		rowGameObject.AddComponent<ChipRow> ();
		rowGameObject.transform.parent = rowsContainer.transform;
		// GetRowsCount counts only rows that have children, so the new row, still empty, is left
		// out of the parity passed to CreateRow.
		rowGameObject.GetComponent<ChipRow> ().CreateRow (GetRowsCount() % 2 == 0);


		return rowGameObject.GetComponent<ChipRow>();
	}


	public List<ChipRow> GetAllRows(){
		List<ChipRow> rows = new List<ChipRow> ();
		foreach (Transform child in rowsContainer.transform) {
			ChipRow row = child.GetComponent<ChipRow>();
			if(row!=null){
				rows.Add (row);
			}
		}
		return rows;
	}

	public void DeposeRows(List<ChipRow> rows, int incValue){

		foreach(ChipRow row in rows){
			if(row!=null){
				row.number+=incValue;
				row.name = "Row"+row.number;
				row.transform.localPosition -= new Vector3(0, incValue*OFFSET_HEIGHT, 0);
			}
		}
	}

	public int GetRowsCount(){
		int counter = 0;
		foreach (Transform child in rowsContainer.transform) {
			if(child.GetComponent<ChipRow>()!=null && child.transform.childCount > 0){
				counter++;
			}
		}
		return counter;
	}


	/// <summary>
	/// Empty rows are never returned.
	/// </summary>
	public ChipRow GetRow(int number){
		foreach (Transform row in rowsContainer.transform) {
			if(row.GetComponent<ChipRow>()!=null && row.transform.childCount > 0 && row.GetComponent<ChipRow>().number == number){
				return row.GetComponent<ChipRow>();
			}
		}
		return null;
	}

	public void ReshapeRows(){
		int allrows = GetRowsCount ();
		for(int i=0; i<allrows; i++){
			if(GetRow(i) == null){
				// Rows numbered above a missing number move up one step, so rows 0, 2 and 3 become
				// 0, 1 and 2.
				DeposeRows(GetAllRows().FindAll(row => row.number > i), -1);

			}
		}
	}
}
