/*
 * Schedules local notifications through ELANManager with texts from LangXML, and can cancel all
 * pending ones. BrameroCreateNotification takes its delay from a TimeSpan, while
 * CreateNotification picks a fixed delay and text by type; the helpMe type also chooses its text
 * from how many levels are open.
 */
using UnityEngine;

public class PushNatification : MonoBehaviour {

	
	public static PushNatification instance;
	
	public static natificationType getNatification = natificationType.helpUsTwoDays;
	
	public enum natificationType
	{
		helpUsTwoDays,
		helpMe,
		newBonus,
	}
	
	void Awake () 
	{
		instance = this;	
	}
	
	void TimeController () 
	{
		
	}
	
	public void ClearPool()
	{
		ELANManager.CancelAllNotifications ();
	}
	
	public void BrameroCreateNotification(System.TimeSpan _TimeSpan)
	{
		// The delay is passed in whole seconds; the cast drops any fractional second.
		ELANManager.SendNotification  ("BurgerBombs", LangXML.GetText(44), (long)_TimeSpan.TotalSeconds);
	}
	
	
	public void CreateNotification(natificationType type)
	{
		switch(type)
		{
		case natificationType.helpUsTwoDays:
			// 2*24*60*60 is 172800 seconds, two days; newBonus uses seven days and helpMe four.
			ELANManager.SendNotification  ("BurgerBombs", LangXML.GetText(45), 2*24*60*60);
			break;
		case natificationType.newBonus:
			ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(47), 7*24*60*60);
			break;
		case natificationType.helpMe:
			//if game is not passed to level 11
			if(ProgressPreferences.instance.GetOpenedLevelsCount()<11)
			{
				ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(46), 2*24*60*60*2);
			}else if(ProgressPreferences.instance.GetOpenedLevelsCount()<21)
			{
				ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(48), 2*24*60*60*2);
			}
			else if(ProgressPreferences.instance.GetOpenedLevelsCount()<31)
			{
				ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(49), 2*24*60*60*2);
			}
			else if(ProgressPreferences.instance.GetOpenedLevelsCount()<41)
			{
				ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(50), 2*24*60*60*2);
			}
			else if(ProgressPreferences.instance.GetOpenedLevelsCount()<51)
			{
				ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(51), 2*24*60*60*2);
			}
			else if(ProgressPreferences.instance.GetOpenedLevelsCount()<61)
			{
				ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(52), 2*24*60*60*2);
			}
			else if(ProgressPreferences.instance.GetOpenedLevelsCount()<71)
			{
				ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(53), 2*24*60*60*2);
			}
			else if(ProgressPreferences.instance.GetOpenedLevelsCount()<81)
			{
				ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(54), 2*24*60*60*2);
			}
			else if(ProgressPreferences.instance.GetOpenedLevelsCount()<91)
			{
				ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(55), 2*24*60*60*2);
			}
			else if(!ProgressPreferences.instance.IsGameCompleted())
			{
				ELANManager.SendNotification ("BurgerBombs",LangXML.GetText(56), 2*24*60*60*2);
			}
			
			break;
		}
	}
	
}
