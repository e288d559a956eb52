/*
 * Each Friend is a photo of a friend placed on the level map at the lock that matches that
 * friend's completed-level count. The constructor registers the instance in lstFriends, and that
 * list is what GetCountPhotoInThisClock counts. AddFriend clamps the count and instantiates a
 * sprite from BrameroFacebook.myThis.scrPhotoFriend. It then shifts the photo sideways by the
 * number of photos already at that lock, so photos do not overlap.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Friend 
{
	public static List<Friend> lstFriends = new List<Friend>(); 
	public int NumClock;
	public Texture2D texture;
	public tk2dSprite photo;
	public string UserId;
	public string name;

	public Friend (Texture2D _PlayerTexture, int _NumClock, tk2dSprite _photo, string _UserId, string _name)
	{
		name = _name;
		UserId = _UserId;
		texture = _PlayerTexture;
		NumClock = _NumClock;
		photo = _photo;
		lstFriends.Add(this);
	}

	public static void AddFriend (Texture2D _PlayerTexture, int _NumClock, string _userId, string _name)
	{
		if(_NumClock< 0)
		{
			_NumClock = 0;
		}
		// A count at or beyond the number of locks is only logged, and no Friend is created for
		// it.
		if(_NumClock < LevelsAdmin.myThis.arLocks.Length)
		{
			// This is counted before the new Friend registers itself, so the first photo at a lock
			// gets 1.
			int CountInThisPos = GetCountPhotoInThisClock(_NumClock); // Кол-во областатей на координате
			
			tk2dSprite photo =  (tk2dSprite)UnityEngine.Object.Instantiate(BrameroFacebook.myThis.scrPhotoFriend);
			new Friend(_PlayerTexture, _NumClock, photo, _userId, _name);
			photo.transform.position = GetPos(_NumClock, CountInThisPos);
			
			photo.transform.FindChild("PhChild").GetComponent<tk2dSpriteFromTexture>().Create(tk2dSpriteCollectionSize.ForTk2dCamera(Camera.main.GetComponent<tk2dCamera>()), _PlayerTexture, tk2dBaseSprite.Anchor.MiddleCenter);	
		}
		else
		{
			Debug.Log("Некорректный _NumClock " + _NumClock);
		}
		
	}
	
	static Vector3 GetPos(int _NumClock, int _CountInThisPos)
	{
		// This shifts to one-based numbering, and counts of 100 and above go to the Finish object.
		// With NumClock 4 and one photo already there, the position is the displaced arLocks[4]
		// plus 0.6 on x and 0.02 on z.
		_NumClock ++;
		Vector3 Pos;
		if(_NumClock < 100)
		{
			Pos = LevelsAdmin.myThis.AddDisplacement(LevelsAdmin.myThis.arLocks[_NumClock - 1].transform.position, _NumClock - 1);
			Pos.x += _CountInThisPos * 0.3f;
			Pos.z += _CountInThisPos * 0.01f;
		}
		else
		{
			Pos = GameObject.Find("Finish").transform.position;
			Pos.x += _CountInThisPos * 0.3f;
			Pos.z += _CountInThisPos * 0.01f;
		}
		return Pos;
	}
	
	static int GetCountPhotoInThisClock(int _NumClock) // Кол-во областатей на координате
	{
		// Starting at 1 means even the first photo is offset by one step.
		int Count = 1;
		for (int j = 0; j < lstFriends.Count; j++)
		{
			if(lstFriends[j].NumClock == _NumClock)
			{
				Count ++;
			}
		}	
		return Count;
	}
}
