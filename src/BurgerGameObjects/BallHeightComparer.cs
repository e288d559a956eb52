/*
 * Orders game objects by world height: a higher y compares greater and equal y gives 0, so an
 * ascending sort puts the lowest object first.
 */
using System.Collections.Generic;
using BurgerGameObjects;

namespace BurgerGameObjects
{
    class BallHeightComparer : IComparer<BurgersGameObject>
    {
        #region IComparer

        public int Compare(BurgersGameObject x, BurgersGameObject y)
        {
            if (x.transform.position.y > y.transform.position.y) return 1;
            else if (x.transform.position.y == y.transform.position.y) return 0;
            else return -1;
        }

        #endregion

    }
}
