/*
 * Converts 2D Cartesian points into a radius and a signed angle in degrees, measured either from
 * the origin or from a given zero point.
 */
using UnityEngine;

internal class Polar2d
{
    public Polar2d(float r, float fi)
    {
        this.r = r;
        this.fi = fi;
    }

    public float r { get; set; }
    public float fi { get; set; }


    public static Polar2d FromVector(float x, float y)
    {
        float r = Mathf.Sqrt(x*x + y*y);
        float fi = Mathf.Atan2(y, x)*Mathf.Rad2Deg;
        return new Polar2d(r, fi);
    }

    public static Polar2d FromVector(Vector3 zeroCoord, float x, float y)
    {
        Vector3 direction = new Vector3(x, y, 0) - zeroCoord;
        float r = Mathf.Sqrt(direction.x*direction.x + direction.y*direction.y);
        // Vector3.Angle only gives 0 to 180; the cross product's z equals direction.y, so points
        // below zero turn negative, e.g. (0,-2) gives -90.
        float fi = Vector3.Angle(Vector3.right, new Vector3(direction.x, direction.y));

        Vector3 cross = Vector3.Cross(Vector3.right, new Vector3(direction.x, direction.y));

        int plus = (cross.z < 0) ? -1 : 1;

        fi = plus*fi;

        return new Polar2d(r, fi);
    }
}
