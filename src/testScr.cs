/*
 * Moves this object 0.1 units left in local space every frame, and logs a message on each
 * collision.
 */
using UnityEngine;

public class testScr : MonoBehaviour
{

    public testScr()
    {
    }

    private void Start()
    {

    }

    private void Update()
    {
		transform.Translate(new Vector3(-0.1f,0,0));
    }

	public void OnCollisionEnter(Collision col)
	{
		Debug.Log("SukanahuiVrotEbal");
	}

}
