/*
 * When a throwable enters this trigger while being thrown, it is reflected off the wall, using a
 * normal that PositionFinder works out from the object and this wall.
 */
using BurgerGameObjects;
using UnityEngine;

public class Wall : MonoBehaviour, Reflectable
{
    private void OnTriggerEnter(Collider collider)
    {
        BurgerGameObjects.Throwable throwable = collider.gameObject.GetComponent<BurgersGameObject>() as Throwable;
        if ((throwable != null)  && (throwable.isThrowing))
        {
            Reflect(throwable);
        }
    }

    public void Reflect(BurgerGameObjects.Throwable throwable)
    {
        throwable.Reflect(PositionFinder.GetReflectionNormal(throwable, this));
    }

	GameObject Reflectable.gameObject
	{
		get
		{
			return this.gameObject;
		}
	}
}
