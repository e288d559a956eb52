using UnityEngine;

public class BrameroBrowser : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The component removes itself as soon as the scene starts.
        Destroy(this);
    }
	// Update is called once per frame
	void Update () {
	}
}
