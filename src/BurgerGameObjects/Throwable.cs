/*
 * Contract for cannon shots; in BonusObject, Throw locks the cannon, and OnThrowEnd loads the next
 * shot and unlocks it.
 */
using UnityEngine;

namespace BurgerGameObjects
{
    public interface Throwable
    {
        GameObject gameObject { get; }
        bool isThrowing { get; }
        bool isAttaching { get; set; }
        bool isInReflectionProcess { get; set; }
        Vector3 throwDir { get; }
        void Reflect(Vector3 inNormal);
        void Throw(Vector3 throwDirection);
        void OnThrowEnd();
    }
}
