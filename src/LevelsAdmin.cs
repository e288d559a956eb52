/*
 * Builds the level map. GetData reads the stars of each unlocked level from the first up to the
 * first locked one, points the camera at the newest, and passes the list to SetData. SetData walks
 * the photo marker from the last lock it showed to the newest one. It also colours the roads of
 * each block of ten levels, sets each lock's stars, and calls UnLock on the locks that fill out
 * the current block. The last shown level is saved, so the next visit walks only over new levels.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelsAdmin : MonoBehaviour {
	
	Transform t;
	public BrameroPhoto scrPhoto;
	public tk2dSprite scrFinish;
    /// <summary>
    /// One-shot flag: when set, SetData clears it and starts the marker at the newest level, so the
    /// marker does not walk.
    /// </summary>
    public static bool LoadFromFacebook;

	public tk2dSprite[] arSprRoads=new tk2dSprite[20];
	public BrameroLock[] arLocks=new BrameroLock[200];
	public GameObject[] arClouds=new GameObject[10];
	public Transform[] arTCharacters=new Transform[10];

	public static LevelsAdmin myThis=null;

	void Awake()
	{
		myThis=this;
	}
	void Start () 
	{
	}
	public void GetData()
	{
		ProgressPreferences.instance.Init();

		List<int> lstStarsCount = new List<int>();
		int cLevel=ProgressPreferences.LEVELS_COUNT, lvl;
		LevelProgressModel level;
		BrameroDebug.mes="LevelCount "+cLevel;
		for (lvl=1; lvl<cLevel+1; lvl++) 
		{
			// Stops at the first locked level, and levels after it are not read. For example,
			// levels 1-7 unlocked and 8 locked give seven star counts and a camera index of 6.
			if (!(level = ProgressPreferences.instance.GetLevel (lvl)).locked) {
				lstStarsCount.Add(level.starsCount);
			}
			else
			{
				BrameroDebug.mes+=" "+lvl;
				break;
			}
		}
		int[] arStarsCount=new int[lstStarsCount.Count];
		lstStarsCount.CopyTo(arStarsCount);
		BrameroCamAdmin.myThis.SetCamera(arStarsCount.Length-1);
		SetData(arStarsCount);
	}
	public void SetData(int[] _arStart)
	{
		bool IsGameCompleted = ProgressPreferences.instance.IsGameCompleted();
		int iLastCompleted = ProgressPreferences.instance.GetLastVisibleCompleted();
		int iLength = _arStart.Length;
		if (LoadFromFacebook) {
			LoadFromFacebook=false;
			iLastCompleted=iLength;
		}

		ProgressPreferences.instance.SetLastVisibleCompleted (iLength);


		// One point for the start plus one per new level. For example, last shown 5 and now 7
		// gives 3 points, from lock index 4 to lock index 6.
		Vector3[] points = new Vector3[iLength-(iLastCompleted)+1];
		if (iLastCompleted > 0) 
		{
			// Past the last lock the start is the finish object; with nothing completed it is the
			// photo's own position.
			if(iLastCompleted<arLocks.Length+1)
				points[0] = AddDisplacement(arLocks[iLastCompleted-1].transform.position, iLastCompleted-1);
			else
				points[0] =GameObject.Find("Finish").transform.position;
        }
        else
			points[0] =  AddDisplacement(scrPhoto.transform.position,iLastCompleted-1);
		for (int i = 1; i < points.Length; i++) 
		{
			// New points beyond the level count go to the finish object.
			if (iLastCompleted < ProgressPreferences.LEVELS_COUNT) 
			{
				points[i]=AddDisplacement(arLocks[iLastCompleted].transform.position, iLastCompleted);
				iLastCompleted++;
			}
			else
			{
				points[i]=GameObject.Find("Finish").transform.position;
			}	
		}
		// Once the game is complete, the marker gets only the finish point.
		if (!IsGameCompleted) 
		{
            scrPhoto.SetDestination(points);
		}
		else
		{
            scrPhoto.SetDestination(new Vector3[]{(GameObject.Find("Finish")).transform.position});
		}
		//Дороги и куска
		int cRoads=(int)((_arStart.Length-1)*0.1f)+1;
        // Levels needed to fill the current block: 7 levels give 3, and a full block gives 0.
        int CountFakeLvl = 10-(_arStart.Length%10);
        if (CountFakeLvl == 10)
            CountFakeLvl = 0;
		//Дороги
		for (int i=0;i<cRoads;i++)
		{
			arClouds[i].SetActive(false);
			arSprRoads[i].color=GetRoadColor(i+1);
		}

		//Чаров
		for (int i=0;i<arTCharacters.Length;i++) 
		{
			if(!IsGameCompleted)
			{
                // While the game is unfinished, characters from the current road onward show their
                // icons, stopping at the first one whose lower icon is already on; earlier
                // characters are hidden. When the level count is a multiple of ten, every
                // character goes down the showing branch.
                if (i >= (cRoads - 1) || _arStart.Length % 10 == 0)
                {
                    if (arTCharacters[i].FindChild("IcoDown").gameObject.activeSelf)
                        break;
                    else
                    {
                        arTCharacters[i].FindChild("IcoDown").gameObject.SetActive(true);
                        arTCharacters[i].FindChild("IcoUp").gameObject.SetActive(true);
                    }
                }
                else
                {
                    arTCharacters[i].FindChild("IcoDown").gameObject.SetActive(false);
                    arTCharacters[i].FindChild("IcoUp").gameObject.SetActive(false);
                }
                    
            }
			else
			{
                arTCharacters[i].FindChild("IcoDown").gameObject.SetActive(false);
                arTCharacters[i].FindChild("IcoUp").gameObject.SetActive(false);
			}
		}
        // Played levels get their stars, and the rest of the block is unlocked within arLocks'
        // bounds; for example, 7 levels unlock lock indices 7, 8 and 9.
        for (int i = 0; i < (_arStart.Length + CountFakeLvl); i++)
        {
            if (i < _arStart.Length)
                arLocks[i].SetStars(_arStart[i]);
            else if (arLocks.Length> i)
            {
                Debug.Log("c1 "+i);
                arLocks[i].UnLock();
            }
        }
    }
    private Color GetRoadColor(int _numRoad)
    {
        // Road numbers outside 1..10 stay red.
        Color Color = Color.red;
        switch (_numRoad)
        {
            case 1:
                Color = new Color(0.88f, 0.47f, 0f);
                break;
            case 2:
                Color = new Color(1f, 0.86f, 0.189f);
                break;
            case 3:
                Color = new Color(0f, 0.65f, 0.89f);
                break;
            case 4:
                Color = new Color(0.86f, 0.22f, 0f);
                break;
            case 5:
                Color = new Color(1f, 0.25f, 0.33f);
                break;
            case 6:
                Color = new Color(1f, 0.65f, 0.11f);
                break;
            case 7:
                Color = new Color(0.5f, 0.16f, 0.027f);
                break;
            case 8:
                Color = new Color(0.92f, 0f, 0.9f);
                break;
            case 9:
                Color = new Color(0f, 0.79f, 0.6f);
                break;
            case 10:
                Color = new Color(0.18f, 0.6f, 0f);
                break;
        }
        return Color;
    }
   /// <summary>
   /// Moves a map point 10 units toward the camera and above its lock. Every tenth point (index 9,
   /// 19, ...) gets a larger lift, while index 0 and the start point (-1) always use the normal one.
   /// </summary>
   public Vector3 AddDisplacement(Vector3 vInput, int _NumPoint)
   {
       Vector3 v = vInput;
       v.z -= 10;
       if (_NumPoint <= 0 || (_NumPoint + 1) % 10 != 0)
       {
           v.x -= 0.3f;
           v.y += 0.85f;
       }
       else
       {
           v.x -= 0.1f;
           v.y += 1.5f;
       }
       return v;
    }
}
