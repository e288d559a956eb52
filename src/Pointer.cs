/*
 * Training pointer that highlights one ClickableByTraining. PointTo shows the pointer and the
 * training plane and brings the target to the front. For a relocating target, it reshapes the
 * target's own BoxCollider to cover the relocated collider and puts the pointer there. Otherwise
 * it moves the target to POINTED_Z and places the pointer on it. Unpoint restores the saved
 * collider shape or position, so each PointTo needs an Unpoint on the same object before the next
 * one.
 */
using UnityEngine;

public class Pointer : MonoBehaviour
{

    /// <summary>
    /// Depth given to the pointer and to a pointed object that is not relocated.
    /// </summary>
    public const float POINTED_Z = -500;
    public const float COLLIDER_Z = -450;

    public ClickableByTraining currentPointedObject;
    public Vector3 pointedObjectNativeCenter;
    public Vector3 pointedObjectNativePosition;
    public Vector3 pointedObjectNativeDimensions; 

    public void PointTo(ClickableByTraining pointedObject)
    {
        Show();
        Training.instance.traningPlane.SetActive(true);
        currentPointedObject = pointedObject;
        if (pointedObject.needToRelocate)
        {
            pointedObject.relocatedBoxCollider.gameObject.SetActive(true);
            BoxCollider pointedObjectCollider = pointedObject.GetComponent<BoxCollider>();
            pointedObjectNativeCenter = pointedObjectCollider.center;
            pointedObjectNativeDimensions = pointedObjectCollider.size;
            Vector3 centerOffset = pointedObject.relocatedBoxCollider.gameObject.transform.position - pointedObject.transform.position;
            pointedObjectCollider.center = new Vector3(centerOffset.x, centerOffset.y, centerOffset.z);
            // x and y size come from the relocated collider, while the original depth of the
            // collider is kept.
            pointedObjectCollider.size = new Vector3(pointedObject.relocatedBoxCollider.size.x, pointedObject.relocatedBoxCollider.size.y, pointedObjectCollider.size.z);
            transform.position = new Vector3(pointedObject.relocatedBoxCollider.transform.position.x, pointedObject.relocatedBoxCollider.transform.position.y, POINTED_Z);
        }
        else {
            // Saved so Unpoint can put the object back at its original depth.
            pointedObjectNativePosition = pointedObject.transform.position;
            pointedObject.transform.position = new Vector3(pointedObject.transform.position.x, pointedObject.transform.position.y, POINTED_Z);
            transform.position = pointedObject.transform.position;
        }
    }

    public void Unpoint(ClickableByTraining pointedObject)
    {
        Hide();
        if (pointedObject.needToRelocate)
        {
            pointedObject.GetComponent<BoxCollider>().center = pointedObjectNativeCenter;
            pointedObject.GetComponent<BoxCollider>().size = pointedObjectNativeDimensions;
        }
        else
        {
            pointedObject.transform.position = pointedObjectNativePosition;
        }
        currentPointedObject = null;
        Training.instance.traningPlane.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
