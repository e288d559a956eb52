/*
 * Marks pieces that bounce shots; a flying BonusObject never hits a Reflectable piece.
 */
using UnityEngine;

namespace BurgerGameObjects
{
    public interface Reflectable
    {
        GameObject gameObject { get; }
    }
}
