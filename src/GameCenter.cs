/*
 * Publishes itself as Instance in Start and reports achievement progress through Unity's Social
 * API, ignoring the result.
 */
using UnityEngine;


public class GameCenter : MonoBehaviour {

 public static GameCenter Instance;
 // Use this for initialization
	
	void Start () {
        Instance = this;
    }

    public void OpenAchivment(string achivID, int percent = 100)
    {
        Social.ReportProgress(achivID, percent, success => { });
    }
}
