/*
 * Logs this object's name on every frame in which renderer r is visible.
 */
using UnityEngine;

public class BrameroBoard : MonoBehaviour
{
	public Renderer r;

	void Update()
	{
		if (r.isVisible)
		{
			Debug.Log("n " + name);
		}
	}
}
