/*
 * Draws an aiming line through pointLineRenderer using Physics raycasts. ThrowCrosshair clears the
 * old line, then either draws one segment of at most 1000 units or, when the K-toggled
 * superCrosshair is on, traces recursively and bounces off walls and Reflectable objects. Segment
 * lengths are cut by two parallel probe rays offset 21 units to either side in the XY plane.
 */
using UnityEngine;
using BurgerGameObjects;

public class Crosshair : MonoBehaviour {
    private const float MAX_RAY_LENGTH = 2000f;
    /// <summary>
    /// 30 + FAULT is 21. It is both the side-probe offset and the distance a bounce point is pulled
    /// back along the surface normal.
    /// </summary>
    private float FAULT = -9;
    private float PENETRATION_FAULT = -4;
    private const int MAX_RAYS = 10;
    public PointLineRenderer pointLineRenderer;
    public bool superCrosshair;
    public Cannon cannon;
    void Start () {
        superCrosshair = false;
    }

    void Update () {
        if(Input.GetKeyDown(KeyCode.K)) {
            print(!superCrosshair);
            superCrosshair = !superCrosshair;
        }
    }

    /// <summary>
    /// Each call clears the line first. With super mode on and more than MAX_RAYS rays already
    /// recorded, it only clears.
    /// </summary>
    public void ThrowCrosshair (Vector3 from, Vector3 direction) {
        if(pointLineRenderer.rays <= MAX_RAYS && superCrosshair) {
            Clear();
            StartDrawing(from, direction);
        }
        else if(!superCrosshair) {
            Clear();
            StartDrawing(from, direction, 1000);
        }
        else if(pointLineRenderer.rays > MAX_RAYS) {
            Clear();
        }
    }
    public void Clear() {
        pointLineRenderer.Clear();
    }
	public void DrawRay (Vector3 from, Vector3 to, float distance) {
        pointLineRenderer.Draw(from,to, distance);
    }
    /// <summary>
    /// Super-mode trace. A non-Reflectable BurgersGameObject or coreCannon hit on any probe ends
    /// the trace with a segment cut to the shortest distance. A Wall (while rays is at most
    /// MAX_RAYS) or a Reflectable hit draws to the corrected contact point and recurses along the
    /// reflected direction. Anything else draws nothing.
    /// </summary>
    public void StartDrawing(Vector3 origin, Vector3 direction) {
        RaycastHit hit;
        bool didHit = Physics.Raycast(new Ray(origin,direction), out hit, MAX_RAY_LENGTH);
        if(didHit && DontReflectAtLest(origin,direction)) {
            // Rotating (0,1,0) by 90 degrees about Z gives (-1,0,0), so this probe starts 21 units
            // to the left.
            float r = GetDistance((origin + (30 + FAULT)*RotateVector(90, direction)), direction);
            float l = GetDistance((origin + (30 + FAULT)*RotateVector(-90, direction)), direction);
            float hitD = Vector3.Distance(origin, hit.point);
            DrawRay(origin, hit.point, Mathf.Min(new float[]{ r, l, hitD }));
        }
        else if(didHit && (hit.collider.gameObject.GetComponent<Wall>() != null && pointLineRenderer.rays <= MAX_RAYS || hit.collider.gameObject.GetComponent<BurgersGameObject>() is Reflectable)) {
            Vector3 to = GetReallyContactPoint(direction, hit.normal, hit.point);
            DrawRay(origin, to, Vector3.Distance(origin,to));
            StartDrawing(to, Vector3.Reflect(direction, hit.normal));
        }
    }
    public bool DontReflectAtLest(Vector3 origin, Vector3 direction) {
        return DontReflect(origin + (30 + FAULT)*RotateVector(90, direction), direction) || DontReflect(origin + (30 + FAULT)*RotateVector(-90, direction), direction) || DontReflect(origin, direction);
    }
    /// <summary>
    /// With no hit, GetDistance returns 10000 for each missed probe, so three misses give a length
    /// of 1000. A hit on a collider of any other kind draws nothing.
    /// </summary>
    public void StartDrawing(Vector3 origin, Vector3 direction, float distance) {
        RaycastHit hit;
        bool didHit = Physics.Raycast(new Ray(origin,direction), out hit, distance);
        if(didHit) {
            if(hit.collider.gameObject.GetComponent<Wall>() != null || hit.collider.gameObject.GetComponent<BurgersGameObject>() != null || hit.collider.tag == "coreCannon") {

                float r = GetDistance((origin + (30 + FAULT)*RotateVector(90, direction)), direction);
                float l = GetDistance((origin + (30 + FAULT)*RotateVector(-90, direction)), direction);
                float hitD = Vector3.Distance(origin, hit.point);
                DrawRay(origin, hit.point, Mathf.Min(new float[]{ r, l, hitD }));
            }
        }
        else {
            float r = GetDistance((origin + (30 + FAULT)*RotateVector(90, direction)), direction);
            float l = GetDistance((origin + (30 + FAULT)*RotateVector(-90, direction)), direction);
            float originD = GetDistance(origin, direction);

            float min = Mathf.Min(new float[]{ r, originD, l });
            DrawRay(origin, origin + direction, Mathf.Min(new float[]{ 1000, min }));
        }
    }
    public bool DontReflect(Vector3 origin, Vector3 direction) {
        RaycastHit hit;
        bool didHit = Physics.Raycast(new Ray(origin,direction), out hit, MAX_RAY_LENGTH);
        if(didHit && (hit.collider.gameObject.GetComponent<BurgersGameObject>() != null && !(hit.collider.gameObject.GetComponent<BurgersGameObject>() is Reflectable) || hit.collider.tag == "coreCannon")) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// For a 45-degree hit, Angle is 135, angle is 45 and tan is 1, so deltaY is 21, then 17 after
    /// PENETRATION_FAULT. The point moves 21 units along the normal and 17 down, with z unchanged.
    /// </summary>
    public Vector3 GetReallyContactPoint(Vector3 direction, Vector3 normal, Vector3 wrongPoint) {
        float angle = 90 - (180 - Vector3.Angle(normal, direction));       
        float deltaY = (30 + FAULT)/Mathf.Tan(angle*Mathf.Deg2Rad); //точная x точка контакта
        deltaY+=PENETRATION_FAULT;
        return wrongPoint + new Vector3(normal.x*(30 + FAULT), normal.y*(30 + FAULT) - deltaY);
    }
    public float GetDistance(Vector3 origin, Vector3 direction) {
        RaycastHit hit;
        bool didHit = Physics.Raycast(new Ray(origin,direction), out hit, MAX_RAY_LENGTH);
        if(didHit) {
            return Vector3.Distance(origin, hit.point);
        }
        return 10000;
    }
    public Vector3 RotateVector(float rotateValue, Vector3 vector) {
        return Quaternion.Euler(0, 0, rotateValue)*vector;
    }
}
