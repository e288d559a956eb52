/*
 * Marks an object the training can point at. When its action completes, it removes the pointer,
 * hides the relocated collider and focuses the next training object.
 */
using UnityEngine;

public class ClickableByTraining : MonoBehaviour
{

    public bool needToRelocate;
    public BoxCollider relocatedBoxCollider;

    public bool IsFocused()
    {
        // Focused means Training currently targets this exact component.
        return this == Training.instance.currentClickable;
    }

    public void OnActionComplete()
    {
        if (Training.instance != null)
        {
            Training.instance.pointer.Unpoint(this);
            if (needToRelocate)
            {
                relocatedBoxCollider.gameObject.SetActive(false);
            }
            Training.instance.FocusNextTrainingObject();
        }
    }

}
