using UnityEngine;

public class MenuController : MonoBehaviour {

	// Use this for initialization
	void Start () {
			// Built when the main menu starts; the reference is not kept.
			new RecordsManager();
	}
	
	public void OnPlayClick()
	{
		Application.LoadLevel(1);
	}
	
}
