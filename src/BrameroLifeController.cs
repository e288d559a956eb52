/*
 * Keeps the life count in static state, refilling one life per thirty-minute interval while it is
 * below five. Assigning CurCountLife1 clamps at zero, updates the counter and timer texts and
 * starts the refill timer when needed; RunHealth polls that timer from Update and adds a life when
 * it expires. SetStartLife rebuilds the count from the quit time, remainder and lives saved by
 * BrameroSaveLoad, crediting lives earned while the game was closed. The static members go through
 * myThis, so Awake must run before any life is set.
 */
using UnityEngine;
using System;

public class BrameroLifeController : MonoBehaviour {

	private static int MaxCountLife = 5;
	private static int CurCountLife = 3;
	public static TimeSpan interval = new TimeSpan (0, 0, 30, 0); // 30 min
	public static bool bRunAddHealth = false;
	public tk2dTextMesh tmCountCurLife;
	public GameObject goTimeBack;
	public static BrameroLifeController myThis;
	/// <summary>
	/// Time left on the refill timer at quit; GetNextInterval hands it out once as the first
	/// interval, then clears it.
	/// </summary>
	private static TimeSpan Ostatok;
	public static DateTime TimeAddHp;
	private BrameroScale scrScale;
	public GameObject NoChipWindow;
	public GetText MapTimeTM;
	public GetText TimeTM;
	private float LastControl = -2;
	private Vector3 FirstScaleLifeWindow;
	private Vector3 SecondScaleLifeWindow;

	public static int MaxCountLife1 {
		get {
			return MaxCountLife;
		}		
	}

	public static int CurCountLife1 {
		get {
			return CurCountLife;
		}
		set {
			CurCountLife = value;
			if (CurCountLife < 0) {
				CurCountLife = 0;
			}
			if (myThis.MapTimeTM != null) {
				if (CurCountLife >= MaxCountLife1) {
					myThis.MapTimeTM.SetText(string.Empty);
					if (myThis.goTimeBack.activeSelf){
						myThis.goTimeBack.SetActive(false);
					}
				}
			}
			if (Application.loadedLevelName == "BrameroMap" || Application.loadedLevelName == "lvl_01_test"){
				if (CurCountLife >= MaxCountLife1){
					myThis.TimeTM.SetText(string.Empty);
				}
			}
			// A timer starts only when none is running, so a pending refill time is kept rather
			// than pushed back.
			if (CurCountLife1 < MaxCountLife1 && !bRunAddHealth) {
				RunAddHealth(DateTime.Now + GetNextInterval());
			}
			myThis.tmCountCurLife.text = CurCountLife.ToString();
		}
	}


	void Awake(){
		myThis = this;
	}


	void Start(){
		SetStartLife();
	}
	


	void SetStartLife () {
		int SaveCurCountLife = BrameroSaveLoad.GetCurCountLife();
		DateTime SaveTimeQuit;
		if (MaxCountLife1 > SaveCurCountLife) {
			SaveTimeQuit = BrameroSaveLoad.GetTimeQuit();
			TimeSpan interval2 = DateTime.Now - SaveTimeQuit;

			Ostatok = BrameroSaveLoad.GetOstatok();
			// A remainder longer than a full interval is not accepted; all lives are restored at
			// once.
			if (Ostatok > interval) {
				Ostatok = TimeSpan.Zero;
				CurCountLife1 = MaxCountLife1;
				Debug.LogError ("!");
			} else {
				Debug.LogError ("Ostatok d " + Ostatok.Days + " Hours " + Ostatok.Hours + " MIN " + Ostatok.Minutes);
				
				int differenceLife = MaxCountLife1 - SaveCurCountLife;
				int AddLife = 0;
				// Each missing life costs one interval of the time away, the first being the saved
				// remainder. Example: 2 lives saved, remainder 10 min, 45 min away: 10 min earns a
				// life (35 left), 30 min earns another (5 left), the third needs 30, so the timer
				// is set to now plus 25 min and the count becomes 4.
				for (int i = 0; i < differenceLife; i++) {
					TimeSpan tempInterval = GetNextInterval ();
					// Strict comparison: time away exactly equal to the interval does not yet earn
					// the life.
					if ((interval2 - tempInterval) > TimeSpan.Zero) {
						interval2 -= tempInterval;
						AddLife++;
					} else {
						RunAddHealth (DateTime.Now + tempInterval - interval2);
						break;
					}
				}
				CurCountLife1 = SaveCurCountLife + AddLife;
			}
		} else {
			CurCountLife1 = SaveCurCountLife;
		}
	}

	/// <summary>
	/// Returns the pending remainder and clears it; with no remainder, interval minus zero gives
	/// the full interval.
	/// </summary>
	private static TimeSpan GetNextInterval () {
		TimeSpan tempInterval;
		tempInterval = interval - Ostatok;
		if (Ostatok != TimeSpan.Zero) {
			tempInterval = Ostatok;
			Ostatok = TimeSpan.Zero;
		}
		return tempInterval;
	}


	private static void RunAddHealth (DateTime _nextAdd) {
		TimeAddHp = _nextAdd;
		bRunAddHealth = true;
	}

	public static void AddLife (int _count) {
		CurCountLife1+=_count;
		
	}
	
	void Update () {
		RunHealth ();
	}

	void RunHealth () {
		// Checks at most every quarter second of game time.
		if (bRunAddHealth && LastControl + 0.25f < Time.time) {
			if (CurCountLife1 < MaxCountLife1) {
				if (!myThis.goTimeBack.activeSelf && Application.loadedLevelName == "BrameroMap") {
					myThis.goTimeBack.SetActive(true);
				}
				LastControl = Time.time;

				if (TimeAddHp < DateTime.Now) {
					bRunAddHealth = false;
					// AddLife goes through the setter, which starts the next interval if lives are
					// still below the maximum.
					AddLife (1);
				} else {
					if (Application.loadedLevelName == "BrameroMap" || Application.loadedLevelName == "lvl_01_test"){
						string timeToNext = (TimeAddHp - DateTime.Now).ToString();
						string writeTime = string.Empty;
						// TimeSpan.ToString gives hh:mm:ss plus fractions, so characters 3 to 7
						// are mm:ss; 00:12:34.56 shows 12:34.
						for (int i = 3; i < 8; i++){
							writeTime += timeToNext[i];
						}
						if (NoChipWindow != null && NoChipWindow.activeInHierarchy){
							TimeTM.SetText( writeTime );
						}
						if (MapTimeTM != null){
							MapTimeTM.SetText( writeTime );
						}
					}
				}
			} else {
				bRunAddHealth = false;
			}
		}
	}

	/// <summary>
	/// Opens the no-lives window with a scale-in and the dark backdrop, adding a BrameroScale the
	/// first time and reusing it after.
	/// </summary>
	internal void Init() {
		StaticMethods.isOpenMenu = true;
		NoChipWindow.SetActive(true);
		if (scrScale == null) {
			scrScale = NoChipWindow.AddComponent<BrameroScale>();
		}
		scrScale.Init(
			_add : true, 
			_CallBack : null,
			_BlackZ : 2,
			tBlack : StaticMethods.myThis.tBrameroBlack
			);
	}

	/// <summary>
	/// Scales the window out and hides it through Sleep when done; in the test level it goes back
	/// to the map with no lives left, or restarts the level otherwise.
	/// </summary>
	private void Close () {
		scrScale.Init(
			_add : false, 
			_CallBack : Sleep,
			_BlackZ : 0,
			tBlack : StaticMethods.myThis.tBrameroBlack
			);
		if (Application.loadedLevelName == "lvl_01_test") {
			StorePlane.instance.Deactive ();
			if (CurCountLife1 == 0){
				GameRules.STARS = 1;
				if (Application.loadedLevelName == "lvl_01_test"){
					GameResources.UnloadResources();
					GameController.ResetAll();
					Cannon.UnLock();
					BrameroBackLoadLevel.myThis.LoadScene( "BrameroMap", false );
				}
			} else if (CurCountLife1 > 0){
				GameController.ResetAll();
				GameRules.instance.OnRestart();
			}
		}
	}

	public void Sleep () {
		StaticMethods.isOpenMenu = false;
		NoChipWindow.SetActive(false);
	}
}
