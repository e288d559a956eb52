using System.Collections;
using BurgerGameObjects;

public class BallComparer : IComparer {

    /// <summary>
    /// Orders by local x from left to right.
    /// </summary>
    public int Compare(object x, object y) {
        if (((BurgersGameObject)x).transform.localPosition.x > ((BurgersGameObject)y).transform.localPosition.x) {
            return 1;
        }
        else if (((BurgersGameObject)x).transform.localPosition.x < ((BurgersGameObject)y).transform.localPosition.x) {
            return -1;
        }
        return 0;
    }
}
