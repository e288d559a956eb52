using UnityEngine;

/// <summary>
/// A placement: a ChipRow and a position local to it; BonusObject.Hit moves only when row is set.
/// </summary>
public class PositionData
{
	public ChipRow row;
	public Vector3 localPosition;
}
