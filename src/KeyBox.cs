/*
 * Shows or hides a box's light; Key lights the box a key lands in.
 */
using UnityEngine;

public class KeyBox : MonoBehaviour {

    public tk2dSprite light;
    public int number;

    void Start() {

    }

    void Update() {

    }

    public void SetVisible(bool visible) {
        light.renderer.enabled = visible;
    }
}
