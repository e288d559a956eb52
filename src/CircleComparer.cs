/*
 * Sorts objects by ascending polar angle fi around zeroCoordinates, as computed by Polar2d; equal
 * angles compare as 0.
 */
using System.Collections.Generic;
using BurgerGameObjects;
using UnityEngine;

class CircleComparer : IComparer<BurgersGameObject> {
    /// <summary>
    /// Center for the angles; set it before sorting.
    /// </summary>
    public Vector3 zeroCoordinates = Vector3.zero;

	public int Compare(BurgersGameObject x, BurgersGameObject y)
	{
		Polar2d
			x_pos_p = Polar2d.FromVector(zeroCoordinates, x.transform.position.x, x.transform.position.y),
			y_pos_p = Polar2d.FromVector(zeroCoordinates, y.transform.position.x, y.transform.position.y);
		
		if (x_pos_p.fi > y_pos_p.fi)
		{
			return 1;
		}
		
		if (x_pos_p.fi == y_pos_p.fi)
		{
			return 0;
		}
		
		return -1;
	}
}
