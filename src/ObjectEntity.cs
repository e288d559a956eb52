using UnityEngine;

/// <summary>
/// Plain data holder with position lPos, integer oId and float aOffs.
/// </summary>
public class ObjectEntity
{
	public Vector3 lPos;
	public int oId;
	public float aOffs;
}
