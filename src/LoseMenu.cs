/*
 * Sets the static Instance on Awake and logs a "BadLevel <number>" design event on Start.
 */
using UnityEngine;

public class LoseMenu : ParentMenu
{
	
	
	public static LoseMenu Instance;
	
	new void Awake()
	{
		Instance = this;
		base.Awake();
	}
	
	// Use this for initialization
	void Start ()
    {
        GA.API.Design.NewEvent("BadLevel "+ GameRules.level.number, 1f);
	}
}
