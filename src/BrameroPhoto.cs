/*
 * Moves the player's photo marker along a route of map points. SetDestination places it on the
 * first point and, for routes with two or more points, lets Update step toward each point in turn.
 * When the last point is reached, StopRun ends the run. If auto-open is pending and no menu is
 * open, it either loads the level or opens the character window.
 */
using UnityEngine;

public class BrameroPhoto : MonoBehaviour 
{
	private Vector3[]	arRoute;
	private Transform	t;
	private Vector3		NextPos;
	private int			CurIndex;
	public	Transform	tPhoto;
	private int			NumLevel;
	private bool		RunOn;
	public float		Speed			= 5f;

	private void Awake()
	{
		t = base.transform;
	}
	
	public void SetDestination(Vector3[] _arRoute)
	{
		if(_arRoute != null)
		{
			NumLevel		= ProgressPreferences.instance.GetOpenedLevelsCount();
			// While heading for a level whose count ends in 1 (e.g. 21), the shared
			// PhotoRunToCheck flag is raised; StopRun clears it.
			if(_arRoute.Length > 1 && NumLevel % 10 == 1) StaticMethods.PhotoRunToCheck = true;
			
			arRoute = _arRoute;
			t.position = _arRoute[0];
			tPhoto.position = _arRoute[0];
			if(_arRoute.Length > 1)
			{
				// Starts at -1 so the increment in InNextPos targets point 0, the current
				// position, which is reached at once and moves the run on to point 1.
				CurIndex = -1;
				InNextPos();
				RunOn = true;
			}
		}
	}
	
	void Update ()
	{
		if(RunOn)
		{
			// Turns to face the next point and moves toward it at Speed units per second, stopping
			// on it rather than passing it.
			Vector3 Dir = NextPos - t.position;
			if (Dir !=  Vector3.zero) t.rotation = Quaternion.LookRotation(Dir);
			t.position = Vector3.MoveTowards(t.position, NextPos, Speed * Time.deltaTime);
			tPhoto.position = t.position;
			// The 0.1 threshold means a point counts as reached without an exact match.
			if(Vector3.Distance(t.position, NextPos) < 0.1f)
			{
				InNextPos();
			}
		}
	}
	
	private void InNextPos()
	{
		CurIndex++;
		if(CurIndex < arRoute.Length)
		{
			NextPos	= arRoute[CurIndex];
		}
		else
		{
			StopRun();
		}
	}
	
	private void StopRun()
	{
		StaticMethods.PhotoRunToCheck	= false;
		if(StaticMethods.AutoOpenlevel)
		{
			int	NumLevelEnd	= NumLevel % 10;
			
			StaticMethods.AutoOpenlevel = false;
			
			if (StaticMethods.isOpenMenu == false)
			{
				if (NumLevelEnd != 1)
				{    
					BrameroCamAdmin.myThis.LoadLevel(NumLevel);
				}
				else
				{
					// E.g. level 21: 21 % 10 is 1, so Num = (21 - 1) / 10 + 1 = 3, and character
					// window 3 opens instead of the level.
					int Num = (NumLevel - NumLevelEnd)/10+1;
					BrameroCharacterWindow.myThis.WakeUp(Num);
				}
			}
		}
		
		RunOn = false;
		arRoute = null;
	}
}
