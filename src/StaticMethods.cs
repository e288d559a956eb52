/*
 * Scene-spanning hub: Awake sets the static myThis and applies the saved language, Start keeps it
 * across loads, and OnLevelWasLoaded resets per-scene state and rebuilds the UI of whichever scene
 * has just loaded. Its static flags (isOpenMenu, ButtonPressed, LoadDataFromFacebook and others)
 * are read by BrameroCamAdmin and other classes to gate input. It also swaps language-dependent
 * sprites, spawns the bonus popup, polls the Facebook load with a 30-second deadline, loads quest
 * progress, and saves data and schedules notifications when the app pauses or quits.
 */
using System;
using UnityEngine;

public class StaticMethods : MonoBehaviour
{
	public GameObject goCamButtons;
	public static int NumScene;
	public GameObject[] arSecondCamButtons;
	public tk2dUICamera scrUICam;//Менеджер тачей
	public static bool PhotoRunToCheck;//Загрузка фоток с сервера
	public static bool LoadDataFromFacebook;//Общая загрузка при которой не даем тачить
	public static bool FailConnectOn;//Фейл конекта
	public GameObject Convert;
	public static bool isOpenComics;
	public GameObject goGift;//Подарок в папке(тачем заходим в FB и собираем)
	public static bool ButtonPressed;//Любая кнопка нажата(нужна для корректной работы "Задника")
	public static bool NeedStopMusic;
	public static bool isGoodLoading;
	public BrameroAdminBonus scrBonus;//Ежедневный бонус
	public StorePopUp scrBuy;
	public static StaticMethods myThis;
	public tk2dButton scrMore;
	public tk2dButton scrMoreMap;
	public tk2dSprite sprIcoProgress;
	private static BrameroOptions scrOptions;
	public Camera SecondCamera;
	public BrameroOptions LoadOptions;
	public Transform tBrameroBlack;
	public static bool isOpenMenu;
	public GameObject goNarrativePref;
	public GameObject goFailConnect;
	private static bool PreesAnyButton;
	/// <summary>
	/// First-pass markers used by SetLang and RefreshMoreIco respectively.
	/// </summary>
	private bool Zagl = true;
	private bool Zagl2 = true;
	/// <summary>
	/// Deadline for the current Facebook load attempt; null when no attempt is being timed.
	/// </summary>
	private DateTime? TimeEndFacebookLoad;
	public static bool AutoOpenlevel = true;//автооткрытие уровня к которому подходим

	public static void InstAdmBonus()
	{
		// scrBonus stays the prefab, so a later visit can spawn the window again.
		BrameroAdminBonus scrNewBonus = (BrameroAdminBonus)Instantiate(myThis.scrBonus);
		scrNewBonus.Init();
	}

	/// <summary>
	/// Runs after every scene load. The "BrameroEmpty" scene skips all resets and only shows the gate,
	/// so friend lists and texts survive the pass through it.
	/// </summary>
	void OnLevelWasLoaded(int _Level)
	{
		// NeedStopMusic was set by BrameroBackLoadLevel.LoadScene before this load began.
		if (NeedStopMusic)
		{
			SoundManager.StopSound();
		}
		if (ButtonPressed)
		{
			ButtonPressed = false;
		}
		if (Application.loadedLevelName != "BrameroEmpty")
		{
			isOpenMenu = false;
			Friend.lstFriends.Clear();
			GetText.Clear();

			// Waits for the loading screen to report completion before hiding it or the gate.
			myThis.ChangeLevelBackOff();
			RefreshCam();
			NumScene = _Level;
			RefreshConvert(true);

			//Рефрешим кнопки
			if (Application.loadedLevelName == "BrameroProgress")
			{
				SoundManager.SetSound(10, true);
				InvisButtons();
			}
			else if (Application.loadedLevelName == "BrameroMainMenu")
			{
				SoundManager.SetSound(10, true);
				SetAdminBonus();
			}
			else if (Application.loadedLevelName == "BrameroMap")
			{
				SoundManager.SetSound(10, true);
				// scrOptions is static, so it can still hold the window created by WakeUpOptions;
				// it is put to sleep on entering the map.
				if (scrOptions != null)
				{
					scrOptions.Sleep();
				}
				BlackOn(false);
				SetIcoProgress();
				
				for (int i = 0; i < arSecondCamButtons.Length; i++)
				{
					// The button named TimePodkl is left as it is; every other second-camera
					// button is shown.
					if (arSecondCamButtons[i].name != "TimePodkl")
					{
						arSecondCamButtons[i].SetActive(true);
					}
				}

				// Retargets the no-chip window's Close button to this object.
				BrameroLifeController.myThis.NoChipWindow.transform.FindChild("Close").GetComponent<tk2dButton>().targetObject = gameObject;
				BrameroLifeController.myThis.Sleep();

				// With a logged-in, fully loaded Facebook session the users come from
				// BrameroFacebook; otherwise LevelsAdmin loads its data.
				if (FB.IsLoggedIn && isGoodLoading)
				{
					BrameroFacebook.myThis.SetUsers();
				}
				else
				{
					LevelsAdmin.myThis.GetData();
				}
				RefreshMoreIco();
			}
			else
			{
				InvisButtons();
			}
		}
		else
		{
			//BrameroEmpty
			GateController.Instance.Show(null, false);
		}
	}

	private void SetAdminBonus()
	{
		DateTime TimeQuit = BrameroSaveLoad.GetTimeQuit();
		// The bonus appears only after more than six whole days since the saved quit time:
		// quitting 7 days and 1 hour ago gives Days 7 and spawns it, while 6 days 23 hours gives 6
		// and does not.
		if ((DateTime.Now - TimeQuit).Days > 6 && TimeQuit.Day != 0)
		{
			InstAdmBonus();
			Debug.LogError("InstAdmBonus ");
		}
		else
		{
			Debug.LogError("InstAsdaasdasdasdasdasddmBonus ");
		}
	}

	public void ClearPool()
	{

	}

	//Кнопки вовращающие фейсбук
	private void InvisButtons()
	{
		for (int i = 0; i < arSecondCamButtons.Length; i++)
		{
			arSecondCamButtons[i].SetActive(false);
		}
	}

	private void PressConvert()
	{
		BrameroFacebook.myThis.GiftConsumed();
	}

	private void PressMore()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
		Debug.Log("PressTMore + NeedAndroid");
	}

	public void RefreshConvert(bool _MahdiOn)
	{
		// After a good Facebook load the icon counts pending gifts plus requests from
		// FacebookManager; otherwise it uses BrameroFacebook's received-gift list. Either way it
		// is shown only on the map.
		if (_MahdiOn && isGoodLoading)
		{
			if (FacebookManager.Instance.RequestsManager.Gifts.Count + FacebookManager.Instance.RequestsManager.Requests.Count > 0 && Application.loadedLevelName == "BrameroMap")
			{
				Convert.SetActive(true);
			}
			else
			{
				Convert.SetActive(false);
			}
		}
		else
		{
			if (BrameroFacebook.GiftRec.lstGiftRecs.Count > 0 && Application.loadedLevelName == "BrameroMap")
			{
				Convert.SetActive(true);
			}
			else
			{
				Convert.SetActive(false);
			}
		}
	}

	private void ChangeLevelBackOff()
	{
		// Re-invokes itself every 0.2 s until ChangeComplete is true; then the gate is hidden if
		// it is active, otherwise the loading screen is deactivated.
		if (BrameroBackLoadLevel.ChangeComplete)
		{
			if (GateController.Instance.gameObject.activeSelf)
			{
				GateController.Instance.Hide();
			}
			else
			{
				BrameroBackLoadLevel.myThis.thisGo.SetActive(false);
			}
		}
		else
		{
			Invoke("ChangeLevelBackOff", 0.2f);
		}
	}

	//Обновляет камеру
	public void RefreshCam()
	{
		// Disabling and re-enabling runs the UI camera component's disable and enable hooks again
		// for the newly loaded scene.
		scrUICam.enabled = false;
		scrUICam.enabled = true;
	}

	//Отключает черный фон
	public void BlackOn(bool _On)
	{
		// Only turns the backdrop off; passing true does nothing.
		if (!_On && tBrameroBlack.gameObject.activeSelf)
		{
			tBrameroBlack.gameObject.SetActive(false);
		}
	}

	//Прогресс
	void PresProgress()
	{
		// Ignored while a menu is open; otherwise the progress scene loads directly behind the
		// loading screen, skipping the gate.
		if (!isOpenMenu)
		{
			BrameroBackLoadLevel.myThis.LoadScene("BrameroProgress", true);
		}
	}

	void Awake()
	{
		myThis = this;
		SetLang(BrameroSaveLoad.GetCurLang());
	}

	//Задаем текст и спрайты под конкретный язык
	public static void SetLang(LangXML.eLang _Curlang)
	{
		// Loads the language XML, then swaps the language-dependent sprites of the current scene
		// and refreshes GetText; on the main menu the More button is swapped between the Russian
		// and default sprites only while it is active.
		LangXML.LoadLocalizeXML(_Curlang);
		if (Application.loadedLevelName == "BrameroMap")
		{
			SetIcoProgress();
			RefreshMoreIco();
		}
		else if (Application.loadedLevelName == "BrameroMainMenu")
		{
			if (_Curlang == LangXML.eLang.Russian)
			{
				if (myThis.scrMore.gameObject.activeSelf)
				{
					myThis.scrMore.GetComponent<tk2dSprite>().SetSprite("more_rus");
					myThis.scrMore.buttonUpSprite = "more_rus";
					myThis.scrMore.buttonDownSprite = "more_rus_activ";
				}

			}
			else
			{
				if (myThis.scrMore.gameObject.activeSelf)
				{
					myThis.scrMore.GetComponent<tk2dSprite>().SetSprite("more_button");
					myThis.scrMore.buttonUpSprite = "more_button";
					myThis.scrMore.buttonDownSprite = "more_button_activ";
				}
			}
			// The first main-menu pass only clears Zagl; later passes also call UpdateSpriteIds so
			// the swapped sprite names take effect.
			if (!myThis.Zagl)
			{
				if (myThis.scrMore != null)
				{
					if (myThis.scrMore.gameObject.activeSelf)
					{
						myThis.scrMore.UpdateSpriteIds();
					}
				}
			}
			else
			{
				myThis.Zagl = false;
			}
		}
		GetText.Refresh();
	}

	private static void RefreshMoreIco()
	{
		// Unlike SetLang's main-menu branch, this sets scrMoreMap's sprites without an active
		// check; UpdateSpriteIds still runs only when it is active and not on the first pass,
		// which clears Zagl2.
		LangXML.eLang _Curlang = LangXML.CurLang;
		if (_Curlang == LangXML.eLang.Russian)
		{
			myThis.scrMoreMap.GetComponent<tk2dSprite>().SetSprite("more_rus");
			myThis.scrMoreMap.buttonUpSprite = "more_rus";
			myThis.scrMoreMap.buttonDownSprite = "more_rus_activ";
		}
		else
		{
			myThis.scrMoreMap.GetComponent<tk2dSprite>().SetSprite("more_button");
			myThis.scrMoreMap.buttonUpSprite = "more_button";
			myThis.scrMoreMap.buttonDownSprite = "more_button_activ";
		}

		if (!myThis.Zagl2)
		{
			if (myThis.scrMoreMap != null)
			{
				if (myThis.scrMoreMap.gameObject.activeSelf)
				{
					myThis.scrMoreMap.UpdateSpriteIds();
				}
			}
		}
		else
		{
			myThis.Zagl2 = false;
		}

	}

	private static void SetIcoProgress()
	{
		if (LangXML.CurLang == LangXML.eLang.Russian)
		{
			myThis.sprIcoProgress.SetSprite("achievements_rus");
		}
		else
		{
			myThis.sprIcoProgress.SetSprite("achievements");
		}
	}

	void Start()
	{
		// Pending notifications are cleared on launch, and DontDestroyOnLoad keeps this hub and
		// its inspector references alive across scenes.
		PushNatification.instance.ClearPool();
		DontDestroyOnLoad(gameObject);
		LoadColorBurger(false);
	}

	void OnApplicationQuit()
	{
		// Quit time and sounds are saved first; if BrameroTesterDebug.NeedDeleteSave is set,
		// PlayerPrefs is then wiped.
		SavesPlayer();
		if (BrameroTesterDebug.NeedDeleteSave)
		{
			BrameroTesterDebug.NeedDeleteSave = false;
			PlayerPrefs.DeleteAll();
		}
	}

	public static void SavesPlayer()
	{
		// The quit time is what SetAdminBonus later measures; sound settings are saved only while
		// an options window exists.
		BrameroSaveLoad.SetTimeQuit();
		if (BrameroOptions.myThis != null)
		{
			BrameroSaveLoad.SaveSounds(SoundManager.Music1, SoundManager.Sound1);
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			// Notifications are rescheduled on pause unless a purchase is in progress; saving
			// happens either way.
			if (!IOSPurchase.isBuying)
			{
				BrameroNatifications();
			}
			SavesPlayer();
		}
	}

	private static void BrameroNatifications()
	{
		#region ChangeLife
		// Clears the pool, schedules three fixed notifications and, when lives are missing, one
		// more at the time until TimeAddHp plus one interval for each missing life beyond the
		// first: max 5, current 2, next life in 10 min and interval 30 min give 3 missing, so 10 +
		// 2 × 30 = 70 min.
		PushNatification.instance.ClearPool();
		PushNatification.instance.CreateNotification(PushNatification.natificationType.helpUsTwoDays);
		PushNatification.instance.CreateNotification(PushNatification.natificationType.newBonus);
		PushNatification.instance.CreateNotification(PushNatification.natificationType.helpMe);
		if (BrameroLifeController.CurCountLife1 < BrameroLifeController.MaxCountLife1)
		{
			int CurCount = BrameroLifeController.MaxCountLife1 - BrameroLifeController.CurCountLife1;
			TimeSpan newTime = BrameroLifeController.TimeAddHp - DateTime.Now;
			CurCount--;
			for (int i = 0; i < CurCount; i++)
			{
				newTime += BrameroLifeController.interval;
			}
			PushNatification.instance.BrameroCreateNotification(newTime);
		}
		#endregion
	}

	//Кнопка вызова опций игровой
	public void WakeUpOptions()
	{
		// Does nothing while a menu is open; the options window is created once from LoadOptions,
		// parented to the second camera, and reused through the static scrOptions.
		if (!isOpenMenu)
		{
			Debug.LogError("1");
			if (scrOptions == null)
			{
				scrOptions = (BrameroOptions)Instantiate(LoadOptions);
				scrOptions.transform.parent = SecondCamera.transform;
			}
			scrOptions.gameObject.SetActive(true);
			scrOptions.WakeUp();
		}
		Debug.LogError("2");
	}
	//Загрузка прогресса при входе в прогресс бар
	public static void LoadProgressData()
	{
		// Burger and pizza quests get -1 as their count, and the key quest uses the total score
		// instead of a saved count.
		BrameroProgress.Quest.SetData(BrameroProgress.eReward.burger, -1, BrameroSaveLoad.GetIsComplete(BrameroProgress.eReward.burger));
		BrameroProgress.Quest.SetData(BrameroProgress.eReward.chip, BrameroSaveLoad.GetCount(BrameroProgress.eReward.chip), BrameroSaveLoad.GetIsComplete(BrameroProgress.eReward.chip));
		BrameroProgress.Quest.SetData(BrameroProgress.eReward.collor_burger, BrameroSaveLoad.GetCount(BrameroProgress.eReward.collor_burger), BrameroSaveLoad.GetIsComplete(BrameroProgress.eReward.collor_burger));
		BrameroProgress.Quest.SetData(BrameroProgress.eReward.naprav_strela, BrameroSaveLoad.GetCount(BrameroProgress.eReward.naprav_strela), BrameroSaveLoad.GetIsComplete(BrameroProgress.eReward.naprav_strela));
		BrameroProgress.Quest.SetData(BrameroProgress.eReward.pizza, -1, BrameroSaveLoad.GetIsComplete(BrameroProgress.eReward.pizza));
		BrameroProgress.Quest.SetData(BrameroProgress.eReward.key, ProgressPreferences.instance.GetTotalScore(), BrameroSaveLoad.GetIsComplete(BrameroProgress.eReward.key));
	}

	//Загрузка дневных бонусов
	private static void LoadColorBurger(bool _NeedSet)
	{
		// Counts consecutive days of entry: on a new calendar day the count grows by one if the
		// last entry was yesterday and restarts at 1 after a longer gap; last entry on the 3rd
		// gives count + 1 on the 4th but 1 on the 6th.
		int CurCount = BrameroSaveLoad.GetCount(BrameroProgress.eReward.collor_burger);
		DateTime Last = BrameroSaveLoad.ColorBurgerLastEnter();
		if (DateTime.Now.Day != Last.Day || DateTime.Now.Month != Last.Month)
		{
			if ((DateTime.Now.Date - Last.Date).Days > 1)
			{
				CurCount = 1;
			}
			else
			{
				CurCount++;
			}
			SaveProgress(BrameroProgress.eReward.collor_burger, CurCount, false);
		}
	}

	internal static void SaveProgress(BrameroProgress.eReward thisReward, int CurCount, bool _isComplete)
	{
		// The colour burger has its own save call that takes only the count; every other reward
		// stores count and completion together.
		if (thisReward != BrameroProgress.eReward.collor_burger)
		{
			BrameroSaveLoad.SetIsComplete(thisReward, CurCount, _isComplete);
		}
		else
		{
			BrameroSaveLoad.SaveColBurger(CurCount);
		}
	}

	public static bool PreesAnyButton1
	{
		get { return PreesAnyButton; }
		set
		{
			// Setting true schedules PresOff 0.1 s later, so the flag clears itself; setting false
			// applies at once but leaves an already scheduled PresOff in place.
			if (value)
			{
				myThis.Invoke("PresOff", 0.1f);
			}
			PreesAnyButton = value;
		}
	}

	private void PresOff()
	{
		PreesAnyButton = false;
	}


	internal static void PlayLevel(int _CurLevel)
	{
		// Stores the level number, then loads lvl_01_test through the gate path; while a Facebook
		// load is running LoadScene does nothing.
		GamePrefs.levelNumber = _CurLevel;
		BrameroBackLoadLevel.myThis.LoadScene("lvl_01_test", false);
	}

	internal void FaceBookConnectOn()
	{
		Debug.Log("Гружу данные с фейсбука " + Time.time);
		// Polls the Facebook load: the first unfinished call sets a 30-second deadline and calls
		// itself at once, which then retries every second and shows the connect button, until the
		// load finishes (isGoodLoading true) or the deadline passes and loading is cancelled.
		if (FacebookManager.Instance.IsLoaded)
		{
			TimeEndFacebookLoad = null;
			isGoodLoading = true;
			InvisFaceebookButtons();
			BrameroFBConnectBtn.Sleep();
		}
		else
		{
			if (TimeEndFacebookLoad == null)
			{
				TimeEndFacebookLoad = DateTime.Now;
				TimeEndFacebookLoad = TimeEndFacebookLoad.Value.AddSeconds(30);
				isGoodLoading = false;
				InvisFaceebookButtons();
				FaceBookConnectOn();
			}
			else
			{
				if (TimeEndFacebookLoad.HasValue && TimeEndFacebookLoad.Value < DateTime.Now)
				{
					TimeEndFacebookLoad = null;
					isGoodLoading = false;
					FacebookManager.Instance.CancelLoading();
					BrameroFBConnectBtn.Sleep();
				}
				else
				{
					Invoke("FaceBookConnectOn", 1);
					BrameroFBConnectBtn.Init();
				}
			}

		}
	}

	private static void InvisFaceebookButtons()
	{
		// Only the main menu and the map have Facebook buttons to update; other scenes are left
		// alone.
		if (Application.loadedLevelName == "BrameroMainMenu")
		{
			BrameroMainMenu.myThis.faceBookButton();
		}
		else if (Application.loadedLevelName == "BrameroMap")
		{
			BrameroPlayWindow.myThis.facebookButton();
		}
	}

	internal static void AnyButtonPressed(tk2dButton _b)
	{
		// This flag makes BrameroCamAdmin ignore map input until the next mouse or touch release.
		ButtonPressed = true;
	}
}
