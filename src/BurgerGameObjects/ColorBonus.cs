using UnityEngine;

namespace BurgerGameObjects
{
    /// <summary>
    /// A wildcard shot: on its first hit it turns into a colour burger of the piece it hit (or of a
    /// colour still on the board) that flies on and lands as a normal shot.
    /// </summary>
    public class ColorBonus : BonusObject
    {
        protected override void Hit(BurgersGameObject target)
        {
            ColorBurger colorTarget = target.GetComponent<ColorBurger>();
            ColorBurger shot = ColorBurger.Create(Vector3.zero, transform, colorTarget != null ? colorTarget.objectType : ColorBurger.generateBallColorFromExists());
            isThrowing = false;
            shot.Throw(throwDir);
            Destroy(gameObject);
        }
    }
}
