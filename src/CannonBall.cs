/*
 * Pins the cannon core to its starting x and z while following its current y, shifted sideways by
 * currentCoreOffset and flipped for a mirrored parent.
 */
using UnityEngine;

public class CannonBall : MonoBehaviour {

	public float currentCoreOffset;
	public Vector3 coreNativePosition;

	int reverseFactor = 1;

	void Start () {

		coreNativePosition = transform.position;

		if(transform.parent.localScale.x < 0){
			reverseFactor = -1;
		}

	}
	
	void FixedUpdate () {

		coreNativePosition = new Vector3(coreNativePosition.x, transform.position.y, coreNativePosition.z);
		
		rigidbody.MovePosition(coreNativePosition + new Vector3(reverseFactor * currentCoreOffset, 0));

	}
}
