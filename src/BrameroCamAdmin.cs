/*
 * Drives the map camera. Each LateUpdate raycasts the pointer against layer 9 (level markers) and
 * layer 10 (the map), turning marker taps into level opens, drags into a lerped target position,
 * and map taps or two-finger pinches into a zoom change. Zoom runs as a coroutine between MinZoom
 * and MaxZoom, and every camera move is clamped by Board, which rebuilds its limits from raycasts
 * whenever zoom changes. Shared StaticMethods flags block all input while a menu, a Facebook load,
 * a photo check, a connection failure or a pressed UI button is active.
 */
using System.Collections;
using UnityEngine;

public class BrameroCamAdmin : MonoBehaviour 
{
	private Transform tCam;
	public tk2dCamera scrCam;//Компонент камеры
	private Transform t;
	/// <summary>
	/// Offset from a world point to the camera position that frames it; added to tap points and
	/// level positions.
	/// </summary>
	private static Vector3 CamAndPoint = new Vector3(-0.1f, -0.1f, -25.7f);
	public static BrameroCamAdmin myThis;
	private Vector3 NextPos = Vector3.zero;//Куда должна перейти
	private Ray r;
	private RaycastHit hit;
	public float Speed = 10;//Скорость
	private bool RunZoom;//Забит ли зум
	private Vector3 FirstTouchMap = Vector3.zero;//Тач на карту
	private Vector3 FirstTouchLevels = Vector3.zero;//Тач на уровень
	private bool TouchZoomOn;//Ведется мультитач
	public float MaxZoom = 1.5f;//Максимальный зум
	public float MinZoom = 1f;//Минимальный зум
	/// <summary>
	/// Direction of the last requested zoom, true meaning toward MaxZoom; a map tap requests the
	/// opposite, and Board adjusts its margins when it is false.
	/// </summary>
	private bool AddZoom = true;//Увеличиваем карту или нет
	public BrameroPlayWindow scrMenu;
	public BrameroScale scrScale;
	private float Steep = 0.03f;
	private bool CamRun;
	public static int PressLevel;
	/// <summary>
	/// float.MaxValue means no pinch start distance is stored yet.
	/// </summary>
	private float DistTouchCount = float.MaxValue;//Дистанция
	private bool MayChangeZoom = true;//Может менять зум(если мы делали драг например)
	#region Переменные для границ камеры
	private float DistZoom;
	private Vector3 vCenter;
	private float MinX;
	private float MaxX;
	private float MinY;
	private float MaxY;
	private float HalfWScreen;
	private float HalfHScreen;
	#endregion
	#region Методы

	void Awake()
	{
		myThis = this;
		tCam = Camera.main.transform;
		scrCam = tCam.GetComponent<tk2dCamera>();
	}

	// Use this for initialization
	void Start()
	{

	}


	//Задает новый зум
	private void SetNewZoom(bool _Add)
	{
		// RunZoom blocks another request while one is pending or running; the coroutine starts 0.1
		// s later, and if a menu opens within that time the zoom is dropped instead.
		if (!RunZoom && MayChangeZoom)
		{
			AddZoom = _Add;
			RunZoom = true;
			Invoke("StartScaleCoroutine", 0.1f);
		}
	}

	private void StartScaleCoroutine()
	{
		if (!StaticMethods.isOpenMenu)
		{
			StartCoroutine(ChangeZoom());
		}
		else
		{
			// Resetting RunZoom here lets later requests through again, and the stored press point
			// is cleared.
			FirstTouchMap = Vector3.zero;
			RunZoom = false;
		}
	}

	//Корутайн зумирования
	public IEnumerator ChangeZoom()
	{
		// Steps ZoomFactor by 0.03 every 0.02 s, re-clamping the position each step because the
		// visible area changes; from 1 to 1.5 takes 17 steps (about 0.34 s, reaching 1.51), then
		// the factor is set to the exact limit.
		if (AddZoom)
		{
			while (scrCam.ZoomFactor < MaxZoom)
			{
				scrCam.ZoomFactor += Steep;
				tCam.position = Board(tCam.position, true);
				yield return new WaitForSeconds(0.02f);
			}
			scrCam.ZoomFactor = MaxZoom;
			tCam.position = Board(tCam.position, true);
			RunZoom = false;
		}
		else
		{
			{
				while (scrCam.ZoomFactor > MinZoom)
				{
					scrCam.ZoomFactor -= Steep;
					tCam.position = Board(tCam.position, true);
					yield return new WaitForSeconds(0.02f);
				}
			}
			scrCam.ZoomFactor = MinZoom;
			tCam.position = Board(tCam.position, true);
			RunZoom = false;
		}

	}

	//Апдейт
	void LateUpdate()
	{

		// While a UI button press is flagged, map input is ignored until the mouse or touch is
		// released, which clears the flag.
		if (StaticMethods.ButtonPressed)
		{
			if (Input.GetMouseButtonUp(0))
			{
				StaticMethods.ButtonPressed = false;
			}

		}
		else
		{
			if (!StaticMethods.isOpenMenu && !StaticMethods.PhotoRunToCheck && !StaticMethods.LoadDataFromFacebook && !StaticMethods.FailConnectOn)
			{
				r = Camera.main.ScreenPointToRay(Input.mousePosition);

				#region ТАчи на сами уровни
				// A marker release counts only if the press was also recorded on a marker; marker
				// colliders must be named with their level number, since System.Convert.ToInt32
				// throws a FormatException on other text.
				if (Input.GetMouseButtonDown(0) && Physics.Raycast(r, out hit, 100, 1 << 9))
				{
					FirstTouchLevels = hit.point;
					MayChangeZoom = true;
				}

				if (Input.GetMouseButtonUp(0) && FirstTouchLevels != Vector3.zero && Physics.Raycast(r, out hit, 100, 1 << 9))
				{
					PressClock(System.Convert.ToInt32(hit.collider.name));
					// Blocks the zoom change that the same release would otherwise trigger in the
					// layer 10 branch below.
					MayChangeZoom = false;
					FirstTouchLevels = Vector3.zero;
					TouchZoomOn = false;
				}
				#endregion


				if (Physics.Raycast(r, out hit, 100, 1 << 10))
				{
					#region Передвижение и зумирование одной Кнопкой

					if (Input.GetMouseButtonDown(0))
					{
						FirstTouchMap = hit.point;
						MayChangeZoom = true;
						TouchZoomOn = false;
					}

					//Как только отпустили
					if (Input.GetMouseButtonUp(0))
					{
						// A release within 0.05 units of where the press began counts as a tap and
						// changes zoom; a longer move is treated as a drag.
						if (Vector3.Distance(FirstTouchMap, hit.point) < 0.05f 
							|| (Input.touches.Length == 1 && Input.touches[0].phase == TouchPhase.Ended && Input.touches[0].phase == TouchPhase.Stationary))
						{
							if(MayChangeZoom)
							{
								// When this tap zooms in (AddZoom is false before the toggle), the
								// camera also heads toward the tapped point.
								if (!AddZoom)
								{
									NextPos = hit.point + CamAndPoint;
									CamRun = true;
								}
								SetNewZoom(!AddZoom);
							}
						}
						else
						{
							if (!TouchZoomOn)
							{
								// At the end of a drag the target jumps twice the drag offset past
								// the camera, eased at Speed 2; nothing in this class sets Speed
								// back.
								Speed = 2;
								NextPos = (FirstTouchMap - hit.point) * 2 + tCam.position;
							}
						}
						// Clearing the press point ends the drag, so the held-button block below
						// stops moving NextPos.
						FirstTouchMap = Vector3.zero;
					}

					#endregion


					#region Если идет тач, задаем новую позицию
					if (Input.GetKey(KeyCode.Mouse0) && FirstTouchMap != Vector3.zero && !TouchZoomOn)
					{
						// While held, the target moves opposite the finger, scaled by the drag
						// length, so the shift grows with its square: a 0.5-unit drag gives a
						// 0.25-unit shift.
						NextPos = (FirstTouchMap - hit.point) * Vector3.Distance(FirstTouchMap, hit.point) + tCam.position;
						CamRun = true;
					}
					#endregion
				}
				if (CamRun)
				{
					// Once CamRun is set it stays on, so every frame eases toward NextPos with
					// Speed times deltaTime as the lerp factor, clamped against the last computed
					// bounds.
					tCam.position = Board(Vector3.Lerp(tCam.position, NextPos, Speed * Time.deltaTime), false);
				}

				//Зум с помощью мыши
				MouseZoom();
				//Зум на мобилах
				TouchZoom();
			}
		}
	}

	private void SetPressButtonFalse()
	{
	}


	//Зум с помощью мыши
	private void MouseZoom()
	{
	}

	//Зум на мобилах
	private void TouchZoom()
	{
		// The first two-finger frame stores the finger distance; the next frame where a finger
		// moves zooms in if they spread and out otherwise, resets the distance, and blocks further
		// zoom until a new press sets MayChangeZoom again. TouchZoomOn stops drag handling
		// meanwhile.
		if (!RunZoom && Input.touchCount == 2 && MayChangeZoom)
		{
			TouchZoomOn = true;
			if (DistTouchCount == float.MaxValue)
			{
				DistTouchCount = Vector3.Distance(Input.touches[0].position, Input.touches[1].position);
			}
			else
			{
				if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved)
				{
					if (Vector3.Distance(Input.touches[0].position, Input.touches[1].position) > DistTouchCount)
					{
						SetNewZoom(true);
					}
					else
					{
						SetNewZoom(false);
					}
					DistTouchCount = float.MaxValue;
					MayChangeZoom = false;
				}
			}
		}
	}

	/// <summary>
	/// Функция прощелкивания уровней на карте
	/// </summary>
	/// <param name="_NumLevel"></param>
	private void PressClock(int _NumLevel)
	{
		// Levels beyond the opened count are ignored, and with fewer than one life the life window
		// opens instead of the level.
		if (_NumLevel <= ProgressPreferences.instance.GetOpenedLevelsCount())
		{
			if (BrameroLifeController.CurCountLife1 < 1)
			{
				BrameroLifeController.myThis.Init();
			}
			else
			{
				LoadLevel(_NumLevel);
			}

		}
		else
		{
			Debug.Log("Не открываю");
		}
	}

	/// <summary>
	/// Raising isOpenMenu freezes map input in LateUpdate; the play window is filled with the
	/// level's stars, shown, and opened through a BrameroScale added to it on first use. The third
	/// Init argument is 2, or -0.6 once after NeedChangePosBlack was set, which is cleared here.
	/// </summary>
	public void LoadLevel(int _NumLevel)
	{
		PressLevel = _NumLevel;
		StaticMethods.isOpenMenu = true;
		scrMenu.Init(_NumLevel, ProgressPreferences.instance.GetLevel(_NumLevel).starsCount);
		scrMenu.gameObject.SetActive(true);
		if (scrScale == null)
		{
			scrScale = BrameroPlayWindow.myThis.t.gameObject.AddComponent<BrameroScale>();
		}
		if (!BrameroPlayWindow.myThis.NeedChangePosBlack)
		{
			scrScale.Init(true, BrameroPlayWindow.myThis.StartRun, 2, StaticMethods.myThis.tBrameroBlack);
		}
		else
		{
			BrameroPlayWindow.myThis.NeedChangePosBlack = false;
			scrScale.Init(true, BrameroPlayWindow.myThis.StartRun, -0.6f, StaticMethods.myThis.tBrameroBlack);
		}
	
	}

	//Задает границы перемещения камеры
	private Vector3 Board(Vector3 _NextPos, bool _NeedRefresh)
	{
		if (_NeedRefresh)
		{
			// Limits are a fixed rectangle around the map centre (±15.36 in x, ±20.48 in y)
			// shifted by the signed offset from the screen centre to the bottom-left corner, both
			// found by raycasts onto layer 10; if the corner lies 5 units left of the centre,
			// HalfWScreen is -5 and x spans the centre ±10.36. A missed centre ray leaves
			// TrueCentr at zero, a missed corner ray keeps the previous offsets.
			vCenter = new Vector3(-45.87f, 10.13f, 10f) + CamAndPoint;
			Vector2 TrueCentr = Vector2.zero;

			Ray r = Camera.main.ScreenPointToRay(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));//Позиция всреднкее запросом в центре
			if (Physics.Raycast(r, out hit, 100, 1 << 10))
			{
				TrueCentr = hit.point;//Сейчас центр экрана
			}

			r = Camera.main.ScreenPointToRay(Vector2.zero);

			if (Physics.Raycast(r, out hit, 100, 1 << 10))
			{
				HalfWScreen = hit.point.x - TrueCentr.x;//Половина экрана
				HalfHScreen = hit.point.y - TrueCentr.y;//Половина экрана
			}
			if (!AddZoom)
			{
				HalfWScreen += 0.2f;
				HalfHScreen += 0.35f;
			}
			MinX = vCenter.x - 15.36f - HalfWScreen;
			MaxX = vCenter.x + 15.36f + HalfWScreen;
			MinY = vCenter.y - 20.48f - HalfHScreen;
			MaxY = vCenter.y + 20.48f + HalfHScreen;
		}

		#region Границы карты
		// Only x and y are clamped; z passes through unchanged.
		if (_NextPos.x < MinX)
		{
			_NextPos.x = MinX;
		}
		if (_NextPos.x > MaxX)
		{
			_NextPos.x = MaxX;
		}
		if (_NextPos.y < MinY)
		{
			_NextPos.y = MinY;
		}
		if (_NextPos.y > MaxY)
		{
			_NextPos.y = MaxY;
		}
		#endregion

		return _NextPos;
	}

	/// <summary>
	/// Перемещает камеру на необходимый уровень
	/// </summary>
	/// <param name="_count">Номер уровня</param>
	internal void SetCamera(int _Count)
	{
		Vector3 _TempPos;
		// Indices 1 to arLocks.Length-1 use that lock's position, larger ones the object named
		// Finish, and 0 or below the one named Start; with 20 locks, index 20 goes to Finish.
		if (_Count > 0 && _Count < LevelsAdmin.myThis.arLocks.Length)
		{
			_TempPos = LevelsAdmin.myThis.arLocks[_Count].transform.position;
		}
		else
		{
			if (_Count > LevelsAdmin.myThis.arLocks.Length - 1)
			{
				_TempPos = GameObject.Find("Finish").transform.position;
			}
			else
			{
				_TempPos = GameObject.Find("Start").transform.position;
			}
		}
		// Forcing z to 1.6 puts the camera at z 1.6 - 25.7 = -24.1 whatever depth the target has,
		// and Board recomputes the limits for the current zoom.
		_TempPos.z = 1.6f;
		NextPos = _TempPos + CamAndPoint;
		tCam.position = Board(NextPos, true);
	}
	#endregion
}
