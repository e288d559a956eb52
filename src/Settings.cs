/*
 * Each call to Plushka plays the settings animation on plush, alternately opening and closing it.
 */
using UnityEngine;

public class Settings : MonoBehaviour {
    public GameObject plush;
    private bool isOpen;

    private void Start()
    {
        isOpen = false;
    }

    private void Plushka()
    {
        if (!isOpen)
        {
            plush.animation["settings"].speed = 4;

        }
        else
        {
            plush.animation["settings"].speed = -4;
            // Closing plays the clip backwards from its end; both directions run at 4x speed.
            plush.animation["settings"].time = plush.animation["settings"].length;
        }
        plush.animation.Play("settings");
        isOpen = !isOpen;
	}
}
