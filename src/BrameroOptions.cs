/*
 * Runs the options panel. It highlights the active language button and lets the player drag two
 * slider knobs whose positions set the music and sound volumes in SoundManager. WakeUp opens the
 * panel with a scale-in and sets the global open-menu flag. Close scales it out and then calls
 * Sleep, which hides a blocking collider in the main menu or test level and clears that flag.
 * Dragging is handled in Update by raycasting from the second camera, and SetSlidValue turns a
 * knob position into a volume and a clipped bar.
 */
using UnityEngine;

public class BrameroOptions : MonoBehaviour {
	GameObject Go;
	public tk2dSprite sprRus;
	public tk2dSprite sprEng;
	BrameroScale scrScale;
	public tk2dSprite sprClose;
	
	public Transform tBurgUp, tBurgDown;
	public Transform tCurBurg;
	Vector3 LastCastPos;
	/// <summary>
	/// DistX is the half-width of a slider track; _x holds the centre x of the track being dragged.
	/// </summary>
	float DistX=1.5f,_x;
	Ray r;
	RaycastHit hit;
	Camera MyCam;
	
	public tk2dClippedSprite scrSliderUp,scrSliderDown;
	public static bool LangEnglOn;
	

	public static BrameroOptions myThis=null;
	void Awake()
	{
		myThis=this;
		Go=gameObject;
	}
	void Start()
	{
		RefreshButtonsLang();
		SetParameters();
	}
	void SetParameters()
	{
		float Up1=SoundManager.Music1;
		float Down1=SoundManager.Sound1;
		SetSlidValue(tBurgUp,Up1);
		SetSlidValue(tBurgDown,Down1);

		// Moves each slider knob to match the stored volume, shifted from the middle value of 0.5,
		// in the panel's own units, since Start runs while the panel is still scaling in.
		tBurgUp.localPosition += new Vector3((Up1-0.5f)*(DistX*2),0,0);
		tBurgDown.localPosition += new Vector3((Down1-0.5f)*(DistX*2),0,0);
	}
	public void WakeUp()
	{
		Debug.Log ("WakeUp");
		if (MyCam==null) {
			// The camera is fetched once here, and Update raycasts through it, so the panel must
			// be woken before a knob can be dragged.
			MyCam=StaticMethods.myThis.SecondCamera;
		}
		StaticMethods.isOpenMenu=true;
		Go.SetActive(true);
		if (scrScale == null) {
			scrScale = Go.AddComponent<BrameroScale> ();
		}
		scrScale.Init(true,null,0.3f,StaticMethods.myThis.tBrameroBlack);
	}
	public void PressOptAboutGame()
	{
		BrameroSecondOptions.myThis.Init();
	}
	void Close()
	{
		scrScale.Init (false, new BrameroScale.CallBack (Sleep), 0, StaticMethods.myThis.tBrameroBlack);
	}
	public void Sleep()
	{
		// Which blocking collider gets hidden depends on the loaded scene; in any other scene none
		// is touched.
		if(Application.loadedLevelName=="BrameroMainMenu")
		{
			BrameroMainMenu.myThis.BlackCollider.SetActive(false);
		}
		else if(Application.loadedLevelName=="lvl_01_test")
		{
			PauseMenu.instance.tPauseCollider.gameObject.SetActive(false);
		}
		StaticMethods.isOpenMenu=false;
		Go.SetActive (false);
	}
	void Update()
	{
		if (Input.GetMouseButtonUp (0)) {
			// Releasing the button drops the grabbed knob, so the next press must hit a track
			// again before anything moves.
			tCurBurg=null;
		}
		if (Input.GetKey(KeyCode.Mouse0)) 
		{

			r=MyCam.ScreenPointToRay(Input.mousePosition);
			// Only colliders on the layers in the given mask, within 100 units, are hit.
			if(Physics.Raycast(r,out hit,100f,2048))
			{
					if(tCurBurg!=null)
					{
						// Skips the update while the pointer has not moved over the track.
						if(hit.point!=LastCastPos)
						{
							
							Vector3 v=tCurBurg.position;
							v.x=hit.point.x;
							if(v.x<_x-DistX)
							{
								v.x=_x-DistX;
							}
							if(v.x>_x+DistX)
							{
								v.x=_x+DistX;
							}
							tCurBurg.position=v;
							// Maps the clamped x to 0..1 over a track width of 3, which equals
							// 2*DistX only while DistX is 1.5. For example, the centre gives 1.5/3
							// = 0.5 and the left end gives 0.
							SetSlidValue(tCurBurg,(v.x-_x+DistX)/3);
							LastCastPos=hit.point;
						}

					}
					else
					{
						string S=hit.collider.name;
						if(S=="trUp")
						{
							tCurBurg=tBurgUp;
							// The track's own centre, not the hit point, becomes the drag origin,
							// so the clamp range stays fixed for the whole drag.
							_x=hit.transform.position.x;
						}
						else if(S=="trDown")
						{
							tCurBurg=tBurgDown;
							_x=hit.transform.position.x;
						}
						// Resetting the last point lets the first move after grabbing always be
						// applied.
						LastCastPos=Vector3.zero;
					}

			}
		}

	}
	void SetSlidValue(Transform _tCurBurg,float _SlidValue)
	{
		if(_tCurBurg!=null)
		{
			// Knobs are told apart by name: any transform not named like the upper knob is treated
			// as the sound slider.
			if(_tCurBurg.name==tBurgUp.name)
			{
				Debug.Log ("Up "+_SlidValue);
				SoundManager.Music1=_SlidValue;
				// The clip rect starts at 1 - value, so 0.25 gives x 0.75, leaving a quarter of
				// the bar inside the rect.
				scrSliderUp.ClipRect=new Rect( 1-_SlidValue,0,1,1);
			}
			else
			{
				SoundManager.Sound1=_SlidValue;
				Debug.Log ("Down "+_SlidValue);
				scrSliderDown.ClipRect=new Rect( 1-_SlidValue,0,1,1);
			}
		}
	}
	void RefreshButtonsLang()
	{
		if (LangXML.CurLang == LangXML.eLang.English) 
		{
			sprEng.SetSprite("english_activ");
			sprRus.SetSprite("russian_passiv");
		}
		else
		{
			sprEng.SetSprite("english_passiv");
			sprRus.SetSprite("russian_activ");
		}
	}
	//Buttons
	void LangEngl()
	{
		// Language button handlers switch the language, then redraw both buttons so the active one
		// is highlighted.
		StaticMethods.SetLang(LangXML.eLang.English);
		RefreshButtonsLang();
	}
	void LangRus()
	{
		StaticMethods.SetLang(LangXML.eLang.Russian);
		RefreshButtonsLang();
	}

}
