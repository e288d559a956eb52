/*
 * Stores and reads game progress in PlayerPrefs: language, free-bonus use, quit time with life
 * state, reward counters, sound levels and per-friend gift and ask marks. SetTimeQuit writes what
 * BrameroLifeController.SetStartLife reads back through GetTimeQuit, GetOstatok and
 * GetCurCountLife, so the keys written and read must stay matched. SetTimeQuit reaches SetCurLang
 * through myThis, so Awake must have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BrameroSaveLoad : MonoBehaviour {

	public static BrameroSaveLoad myThis;

	void Awake () {
		myThis = this;
	}

	public void SetCurLang () {
		PlayerPrefs.SetInt ("ArLang", (int)LangXML.CurLang);
	}

	internal static LangXML.eLang GetCurLang () {
		LangXML.eLang curSave = LangXML.eLang.English;
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian){
			curSave = LangXML.eLang.Russian;
		}
		// -1 marks no saved choice; then the system language picks Russian for Russian or
		// Ukrainian and English for anything else.
		if (PlayerPrefs.GetInt ("ArLang", -1) == -1) { 
			return curSave;
		} else {
			return (LangXML.eLang)PlayerPrefs.GetInt ("ArLang");
		}
	}

	public static void SaveFreeBonus(int _NumLevel) {
		if (_NumLevel == 5 || _NumLevel == 6 || _NumLevel == 13) {
			PlayerPrefs.SetInt ("_NumLevel" + _NumLevel, 1);
		}
	}
	
	/// <summary>
	/// Only levels 5, 6 and 13 have a free bonus; any other level reports it as already used, and
	/// those three report true only once SaveFreeBonus stored 1.
	/// </summary>
	public static bool isUseFreeBonus(int _NumLevel) {
		if (_NumLevel == 5 || _NumLevel == 6 || _NumLevel == 13) {
			int buffInt = PlayerPrefs.GetInt ("_NumLevel" + _NumLevel, 0);
			if (buffInt != 1) {
				return false;
			}
		} 
		return true;
	}
/////////////////// Time Quit
	public static void SetTimeQuit () {
		DateTime today = DateTime.Now;
		PlayerPrefs.SetInt ("ArYear", today.Year);
		PlayerPrefs.SetInt ("ArMonth", today.Month);
		PlayerPrefs.SetInt ("ArDay", today.Day);
		PlayerPrefs.SetInt ("ArHour", today.Hour);
		PlayerPrefs.SetInt ("ArMinute", today.Minute);
		PlayerPrefs.SetInt ("ArSec", today.Second);

		// Time left on a running refill timer, saved by component so anything under a second is
		// dropped; zero when no timer runs, which SetStartLife treats as no remainder.
		TimeSpan tempTS = TimeSpan.Zero;
		if (BrameroLifeController.bRunAddHealth) {
			tempTS = BrameroLifeController.TimeAddHp - DateTime.Now;
		}
		PlayerPrefs.SetInt ("ArOstDay", tempTS.Days);
		PlayerPrefs.SetInt ("ArOstHour", tempTS.Hours);
		PlayerPrefs.SetInt ("ArOstMinute", tempTS.Minutes);
		PlayerPrefs.SetInt ("ArOstSec", tempTS.Seconds);

		PlayerPrefs.SetInt ("ArCountLife", BrameroLifeController.CurCountLife1);
		myThis.SetCurLang ();
	}
	
	/// <summary>
	/// Values come from separate keys written by SetTimeQuit; with nothing saved yet (a first
	/// start) the quit time is now.
	/// </summary>
	public static DateTime GetTimeQuit () {
		if (!PlayerPrefs.HasKey ("ArYear")) return DateTime.Now;
		return new DateTime (
			year : PlayerPrefs.GetInt ("ArYear", 0),
			month : PlayerPrefs.GetInt ("ArMonth", 0),
			day : PlayerPrefs.GetInt ("ArDay", 0),
			hour : PlayerPrefs.GetInt ("ArHour", 0),
			minute : PlayerPrefs.GetInt ("ArMinute", 0),
			second : PlayerPrefs.GetInt ("ArSec", 0)
			);
	}

	internal static TimeSpan GetOstatok () {
		return new TimeSpan(
			days : PlayerPrefs.GetInt ("ArOstDay", 0),
			hours : PlayerPrefs.GetInt ("ArOstHour", 0),
			minutes : PlayerPrefs.GetInt ("ArOstMinute", 0),
			seconds : PlayerPrefs.GetInt ("ArOstSec", 0)
			);
	}

	internal static int GetCurCountLife () {
		// With nothing saved, the player starts at the maximum.
		return PlayerPrefs.GetInt ("ArCountLife", BrameroLifeController.MaxCountLife1);
	}

	internal static DateTime ColorBurgerLastEnter() {
		// Defaults build 1 January of year 1, so a burger never entered reads as far in the past.
		DateTime returnDate = new DateTime(
			PlayerPrefs.GetInt(BrameroProgress.eReward.collor_burger + "Y", 1),
			PlayerPrefs.GetInt(BrameroProgress.eReward.collor_burger + "M", 1),
			PlayerPrefs.GetInt(BrameroProgress.eReward.collor_burger + "D", 1));
		return returnDate;
	}

	internal static int GetCount (BrameroProgress.eReward thisReward) {
		return PlayerPrefs.GetInt (thisReward + "Cou");
	}

	internal static bool GetIsComplete(BrameroProgress.eReward thisReward) {
		// This key is built from the enum's number while the count key uses its name, so both
		// spellings must be kept as they are.
		return Convert.ToBoolean(PlayerPrefs.GetInt((int)thisReward + "IsComp"));
	}
	
	internal static void SetIsComplete(BrameroProgress.eReward thisReward, int CurCount, bool _isComplete) {
		PlayerPrefs.SetInt (thisReward + "Cou", CurCount);
		PlayerPrefs.SetInt ((int)thisReward + "IsComp", Convert.ToInt32(_isComplete));
	}

	internal static void SaveColBurger(int _CurCount) {
		DateTime today = DateTime.Now;

		PlayerPrefs.SetInt(BrameroProgress.eReward.collor_burger + "Cou", _CurCount);
		PlayerPrefs.SetInt (BrameroProgress.eReward.collor_burger + "Y", today.Year);
		PlayerPrefs.SetInt (BrameroProgress.eReward.collor_burger + "D", today.Day);
		PlayerPrefs.SetInt (BrameroProgress.eReward.collor_burger + "M", today.Month);
	}

	internal static int GetCountUseBurg() {
		return PlayerPrefs.GetInt (BrameroProgress.eReward.burger + "UseCou");
	}
	internal static void SetCountUseBurg (int _Cou) {
		PlayerPrefs.SetInt (BrameroProgress.eReward.burger + "UseCou", _Cou);
	}

	internal static int GetCountUseLevels() {
		return PlayerPrefs.GetInt (BrameroProgress.eReward.naprav_strela + "UseCou");
	}
	internal static void SetCountUseLevels (int _Cou) {
		PlayerPrefs.SetInt (BrameroProgress.eReward.naprav_strela + "UseCou", _Cou);
	}


	// Paused 
	internal static float GetMusic () {
		// Both volumes default to 0.5 when never saved.
		return PlayerPrefs.GetFloat ("Music", 0.5f);
	}
	
	internal static float GetSound () {
		return PlayerPrefs.GetFloat ("Sound", 0.5f);
	}
	
	internal static void SaveSounds (float Music, float Sound) {
		PlayerPrefs.SetFloat ("Sound", Sound);
		PlayerPrefs.SetFloat ("Music", Music);
	}
	// Paused end;

	// Comics
	internal static int GetComics1 () {
		return PlayerPrefs.GetInt ("Comics1", 0);
	}
	
	internal static void SetComics1 () {
		PlayerPrefs.SetInt ("Comics1", 1);
	}

	internal static void SaveDoGiftTodayToFriend (string _id) {
		// Only the day of the month is stored, so the checks compare day numbers alone; the
		// default 0 never matches a day, so an unmarked friend reads as not gifted or asked.
		PlayerPrefs.SetInt ("Gift" + _id, DateTime.Now.Day);
	}
	internal static bool FriendGetGiftToday (string _id) {
		return PlayerPrefs.GetInt ("Gift" + _id) == DateTime.Now.Day;
	}
	
	static void SaveDoAskFriend (string _id) {
		PlayerPrefs.SetInt ("ask" + _id, DateTime.Now.Day);
	}
	static bool FriendGetAskToday (string _id) {
		return PlayerPrefs.GetInt ("ask" + _id) == DateTime.Now.Day;
	}

	/// <summary>
	/// Lists app-using friends whose ask mark matches today's day number; needs FacebookManager's
	/// player data to be loaded.
	/// </summary>
	internal static List<string> GetAskedFriends () {
		List<string> returnListString = new List<string>();
		foreach (FacebookUser user in FacebookManager.Instance.Player.Friends.AppUsers) {
			if (FriendGetAskToday (user.Id)) {
				returnListString.Add(user.Id);
			}
		}
		return returnListString;
	}

	public static void SetFriendAsk (AppRequest obj) {
		// Only sent requests mark their receivers as asked.
		if ( obj.State != AppRequest.States.Sent) {
			return;
		}
		foreach (string id in obj.Recievers) {
			SaveDoAskFriend (id);
		}
	}


}
