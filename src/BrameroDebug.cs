/*
 * Debug helpers: an on-screen overlay shows the FB login state, a settable static message and a
 * button that bumps a counter, and two static-driven routines log or mark complete the quest whose
 * reward equals CurReward.
 */
using UnityEngine;

public class BrameroDebug : MonoBehaviour {
	

	public static BrameroProgress.eReward CurReward =BrameroProgress.eReward.burger;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	internal static void Seedata()
	{
		// Logs every quest in the array whose reward equals CurReward, so a reward held by several
		// quests prints one line per quest.
		for(int i=0; i<BrameroProgress.Quest.arQuests.Length; i++)
		{
			if(BrameroProgress.Quest.arQuests[i].thisReward==CurReward)
			{
				Debug.Log("Rew "+BrameroProgress.Quest.arQuests[i].thisReward+" CurCount1 "+BrameroProgress.Quest.arQuests[i].CurCount1+" IsComplete "+BrameroProgress.Quest.arQuests[i].IsComplete1);
			}
		}
	}
	
	int Num1=1;
	
	public static string mes;
	void OnGUI()
	{
		GUI.Label(new Rect(10,10, 500, 20), "FB.IsLoggedIn "+FB.IsLoggedIn);
		GUI.color = Color.blue;
		
		GUI.Label(new Rect(10,150, 500, 500), "Mes "+mes);
		
		if(GUI.Button(new Rect(10,500,400,30), "0"))
		{
			Num1++;
		}
	}
	
	void SetIsComplete()
	{
		BrameroProgress.Quest _quest=BrameroProgress.Quest.GetThisQuest(CurReward);
		_quest.IsComplete1=true;
	}
}
