/*
 * On-screen tester buttons: the first sets the static NeedDeleteSave flag and is then replaced by
 * a second button that does nothing, and two others add one to or zero
 * BrameroLifeController.CurCountLife1.
 */
using UnityEngine;

public class BrameroTesterDebug : MonoBehaviour {
	
	private float x;
	private float y;
	
	public static bool NeedDeleteSave;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		if(!NeedDeleteSave)
		{
			if(GUI.Button(new Rect(x+20, y+10, 200, 30), "DeleteSave")) { NeedDeleteSave = true;				
			}
		}else
		{
			if(GUI.Button(new Rect(x+20, y+10, 200, 30), "Перезапусти"))
			{
				
			}
		}
		
		if(GUI.Button(new Rect(x+20, y+40, 200, 30), "Попросить чип"))
		{
			BrameroLifeController.CurCountLife1++;
		}
		
		if(GUI.Button(new Rect(x+20, y+80, 200, 30), "Чип = 0"))
		{
			BrameroLifeController.CurCountLife1=0;
		}
	}
}
