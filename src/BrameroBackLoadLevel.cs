/*
 * Persistent loading screen: on start it loads the main menu asynchronously and cycles the
 * arPoints objects while time passes. LoadScene sets NeedStopMusic, then either loads directly
 * behind this screen or hands the scene to GateController; the static ChangeComplete reports when
 * the direct load ends.
 */
using UnityEngine;
using System.Collections;

public class BrameroBackLoadLevel : MonoBehaviour
{
	#region Вьюшка
	public static BrameroBackLoadLevel myThis;
	public GameObject thisGo;
	public GameObject[] arPoints;
	private string NameNextScene;
	private int IndexCurPoint;
	public static bool ChangeComplete;
	private float Interval = 0.5f,
		NextSteep = -1;
	#endregion

	#region Базовые
	private void Awake()
	{
		myThis = this;
		thisGo = gameObject;
	}

	// Use this for initialization
	void Start()
	{
		DontDestroyOnLoad(thisGo);
		LoadScene("BrameroMainMenu", true);
	}

	#endregion

	IEnumerator StartChange()
	{
		AsyncOperation async = Application.LoadLevelAsync(NameNextScene);
		yield return async;
		ChangeComplete = true;
	}

	void Update()
	{
		if (NextSteep < Time.time)
		{
			NextSteep = Time.time + Interval;
			NextSteepPoint();
		}
	}

	//Шаг лоадера
	private void NextSteepPoint()
	{
		// After three steps (indices 0 to 2) every point is hidden and counting restarts at 0, so
		// arPoints needs at least three entries.
		if (IndexCurPoint > 2)
		{
			ClearPoints();
		}
		else
		{
			arPoints[IndexCurPoint].SetActive(true);
			IndexCurPoint++;

		}
	}

	//Запускает загрузку сцены
	internal void LoadScene(string _nameScene, bool _FirstBack)
	{
		ChangeComplete = false;
		// Music keeps playing for a move into the map from the map, progress or main menu, and for
		// any move into progress or the main menu; every other target sets NeedStopMusic.
		if (((Application.loadedLevelName == "BrameroMap" || Application.loadedLevelName == "BrameroProgress" || Application.loadedLevelName == "BrameroMainMenu") && _nameScene == "BrameroMap") || (_nameScene == "BrameroProgress" || _nameScene == "BrameroMainMenu"))
		{
			StaticMethods.NeedStopMusic = false;
		}
		else
		{
			StaticMethods.NeedStopMusic = true;
		}
		NameNextScene = _nameScene;
		if (_FirstBack)
		{
			thisGo.SetActive(true);
			ClearPoints();
			StartCoroutine(StartChange());
		}
		else
		{
			if (!StaticMethods.LoadDataFromFacebook)
			{
				GateController.Instance.Show(_nameScene, true);
			}
		}
	}

	private void ClearPoints()
	{
		IndexCurPoint = 0;
		for (int i = 0; i < arPoints.Length; i++)
		{
			arPoints[i].SetActive(false);
		}
	}


}
