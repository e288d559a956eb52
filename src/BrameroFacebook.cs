/*
 * Connects the game to FacebookManager. It pushes level progress into the player's custom
 * properties or pulls it back into ProgressPreferences, places friends' photos on the map, and
 * turns pending gifts and requests into GiftRec entries for BrameroGift. Static members rely on
 * myThis, which Awake assigns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

public class BrameroFacebook : MonoBehaviour
{
	public class Level
	{
		public int NumLevel;
		public int Score;
		public int Stars;

		public Level(int _NumLevel, int _Score, int _Stars)
		{
			NumLevel = _NumLevel; 
			Score = _Score;
			Stars = _Stars;
		}
	}

	public class GiftRec
	{
		/// <summary>
		/// Every GiftRec that is built adds itself here, and GiftConsumed clears the list before
		/// rebuilding it.
		/// </summary>
		public static List<GiftRec> lstGiftRecs = new List<GiftRec>();
		public Friend Friend;
		public string GiftRecId;
		public eRecGift CurRecGift;
		public enum eRecGift
		{
			Request,
			Gift
		}

		public GiftRec (Friend _Friend, string _giftId, eRecGift _CurRecGift)
		{
			CurRecGift = _CurRecGift;
			Friend = _Friend;
			GiftRecId = _giftId;
			lstGiftRecs.Add(this);
		}
	}

	public tk2dSprite scrPhotoFriend;
	public static BrameroFacebook myThis = null;
	public static int CountLevels;
	static bool LastOpenPlus1;

	void Awake()
	{
		myThis = this;
	}

	public void FBConnect()
	{
        if (!StaticMethods.isOpenComics)
            FacebookManager.Instance.Login();
	}

	/// <summary>
	/// Achievements are refreshed in every case, but data is written only when logged in with a
	/// good load. The completed count stored is the opened count minus one; with 8 levels opened, 7
	/// is stored.
	/// </summary>
	internal static void SetPlayerData(int _NumLevel, int _Score, int _Count)
	{
		BrameroAchivments.Refresh(true);
		if(FB.IsLoggedIn && StaticMethods.isGoodLoading )
		{
			FacebookManager.Instance.Player.CustomProperties.SetData(new Level(_NumLevel,_Score,_Count));
			SetPlayerData(eFacebookKeys.CountLevelComplete, (ProgressPreferences.instance.GetOpenedLevelsCount() - 1).ToString());
		}
	}	
	
	internal static void SetPlayerData(eFacebookKeys _key, string _value)
	{
		FacebookManager.Instance.Player.CustomProperties.SetData((int)_key, _value);
	}

	internal static int GetPlayerData(eFacebookKeys _key)
	{
		// With no player it returns -1, which is below any local count, so LoadLevels then keeps
		// the local progress.
		if(FacebookManager.Instance.Player != null)
			return FacebookManager.Instance.Player.CustomProperties.GetData(_key);
		else
			return -1;
	
	}
	
	internal static Level GetPlayerData(int _NumLevel)
	{
		return FacebookManager.Instance.Player.CustomProperties.GetData(_NumLevel);
	}

	internal void SetUsers ()
	{
		if(FB.IsLoggedIn && StaticMethods.isGoodLoading )
		{
			if (FacebookManager.Instance.IsLoaded)
			{
				// The player's own photo is placed before the friends' photos.
				LevelsAdmin.myThis.scrPhoto.tPhoto.FindChild("PhChild").GetComponent<tk2dSpriteFromTexture>().Create(tk2dSpriteCollectionSize.ForTk2dCamera(Camera.main.GetComponent<tk2dCamera>()), FacebookManager.Instance.Player.Picture, tk2dBaseSprite.Anchor.MiddleCenter);

				for (int i = 0; i < FacebookManager.Instance.Player.Friends.AppUsers.Count; i++) 
				{
					var user = FacebookManager.Instance.Player.Friends.AppUsers[i];
					// Each friend's completed-level count decides the lock where their photo sits.
					Friend.AddFriend(user.Picture, user.CustomProperties.GetData(eFacebookKeys.CountLevelComplete), user.Id, user.Name);
				}
				LevelsAdmin.myThis.GetData();
				StaticMethods.myThis.RefreshConvert(true);
			}
			else
			{
				// The method retries itself by name once a second, as long as the login and load
				// checks still pass, until the manager has loaded.
				Invoke("SetUsers", 1);
			}
		}
	}
	
	internal static void LoadLevels ()
	{
		CountLevels = GetPlayerData(eFacebookKeys.CountLevelComplete);	
		// Local progress wins when it has more opened levels than the stored count, or when
		// loading was not good, and each level from 1 to the local count is then uploaded. With 5
		// stored and 8 local, levels 1 to 8 are sent.
		if(CountLevels < ProgressPreferences.instance.GetOpenedLevelsCount() || !StaticMethods.isGoodLoading)
		{
			CountLevels = ProgressPreferences.instance.GetOpenedLevelsCount();
			for (int i = 1; i < CountLevels + 1; i++) 
			{
				LevelProgressModel Curlevel =  ProgressPreferences.instance.GetLevel(i);
				SetPlayerData(i,  Curlevel.score,  Curlevel.starsCount);
			}
		}
		else
		{
			LevelsAdmin.LoadFromFacebook = true;
			// Otherwise levels 1 to 100 are rebuilt from stored data. With CountLevels 7, levels 1
			// to 7 take their stored values, level 8 is unlocked and empty, and levels 9 to 100
			// are locked.
			for (int i = 1; i < 101; i++) 
			{
				if(i <= CountLevels)
				{
					SetLevelData(GetPlayerData(i), false);
				}
				else
				if(i == CountLevels + 1)
				{
					SetLevelData(new Level(i, 0, 0),false);
				}
				else
				{
					SetLevelData(new Level(i, 0, 0),true);
				}
			}

			ProgressPreferences.instance.UpdatePreferences();
			Training.UpdateTrainingState();

			Debug.Log("Тут вношу изменения в Колину систему уровней");
            // Each free bonus is granted once the completed count reaches its threshold, so a
            // count of 13 grants all three.
            if (CountLevels>=5)
                BrameroSaveLoad.SaveFreeBonus(5);
            if (CountLevels>=6)
                BrameroSaveLoad.SaveFreeBonus(6);
            if (CountLevels >= 13)
                BrameroSaveLoad.SaveFreeBonus(13);

			BrameroAchivments.Refresh(false);
		}

		// The follow-up depends on the scene: the progress screen posts its pending request, and
		// any scene other than the main menu reloads the map.
		if(Application.loadedLevelName == "BrameroProgress")
		{
			BrameroProgress.myThis.FacebookPost(BrameroProgress.NumRequest);
		}
		else
		if(Application.loadedLevelName != "BrameroMainMenu")
			BrameroBackLoadLevel.myThis.LoadScene("BrameroMap", true);
	}

	static void SetLevelData (Level _level, bool _Locked)
	{
		Debug.Log("Face Load Lev " + _level.NumLevel + " Score " + _level.Score + " Stars " + _level.Stars + " _Locked " + _Locked);

		LevelProgressModel level  = ProgressPreferences.instance.GetLevel(_level.NumLevel);
		if (!_Locked)
		{
			// Negative stored values are clamped to zero before the level is unlocked.
			if (_level.Score < 0) _level.Score = 0;
			if (_level.Stars < 0) _level.Stars = 0;
			level.locked = false;
			level.score = _level.Score;
			level.starsCount = _level.Stars;
			level.number = _level.NumLevel;
			level.played = true;
		}
		else
		{
			level.locked = true;
			level.starsCount = 0;
			level.score = 0;
		}

        ProgressPreferences.instance.UpdateProgress(level);
	}
	
	internal void GiftConsumed()
	{
		GiftRec.lstGiftRecs.Clear();
	if((FacebookManager.Instance.RequestsManager.Gifts.Count + FacebookManager.Instance.RequestsManager.Requests.Count)> 0)
	{

		// Gifts fill the first slots and requests follow, offset by the gift count: with 2 gifts
		// and 3 requests, the requests take slots 2 to 4. A slot stays null when its sender is not
		// in Friend.lstFriends.
		GiftRec[] lstFriendList = new GiftRec[FacebookManager.Instance.RequestsManager.Gifts.Count + FacebookManager.Instance.RequestsManager.Requests.Count];
		for (int i = 0; i < FacebookManager.Instance.RequestsManager.Gifts.Count; i++)
		{
			string id = FacebookManager.Instance.RequestsManager.Gifts[i].SenderId;
			for (int j = 0; j < Friend.lstFriends.Count; j++)
			{
				 if(Friend.lstFriends[j].UserId == id)
				{
					lstFriendList[i] = new GiftRec(Friend.lstFriends[j], FacebookManager.Instance.RequestsManager.Gifts[i].Id, GiftRec.eRecGift.Gift);
					break;
				}
			}
		}
		// Запрос
		for (int i = 0; i < FacebookManager.Instance.RequestsManager.Requests.Count; i++)
		{
			string id = FacebookManager.Instance.RequestsManager.Requests[i].SenderId;
		 	for (int j = 0; j < Friend.lstFriends.Count; j++)
			{
				if(Friend.lstFriends[j].UserId == id)
				{
					lstFriendList[i + FacebookManager.Instance.RequestsManager.Gifts.Count] = new GiftRec(Friend.lstFriends[j], FacebookManager.Instance.RequestsManager.Requests[i].Id, GiftRec.eRecGift.Request);
					break;
				}
			}
		}	

		BrameroGift.Init(lstFriendList);
	}
	}

	public void GiftConsumed(AppRequestObject obj)
	{
		// Only Life gifts have an effect, adding one life.
		if(obj.GiftType == GiftTypes.Life)
		{
			BrameroLifeController.CurCountLife1 ++;
		}
	}

	internal void PressHelpBtn ()
	{
        StaticMethods.PreesAnyButton1 = true;
		BrameroLifeController.myThis.Init();
	}

	internal static void PressHelpFriend ()
	{
        if (FB.IsLoggedIn == true)
        {
            // Friends who were already asked are excluded, and SetFriendAsk is handed over as the
            // callback.
            FacebookManager.Instance.RequestsManager.RequestForHelp("I need more energy.", "Request for help", GiftTypes.Life, BrameroSaveLoad.GetAskedFriends(), BrameroSaveLoad.SetFriendAsk);
        }
        else
        {
            myThis.FBConnect();
        }
	}
}
