/*
 * Lazily resolves one shared T: the cached instance, else one found in the scene, else a new
 * GameObject named after the type.
 */
using UnityEngine;

public abstract class Singletone<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	
	public static T instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof (T)) as T;
				if (_instance == null)
				{
					_instance = (new GameObject()).AddComponent<T>();
					_instance.gameObject.name = _instance.GetType().Name;
				}
			}
			return _instance;
		}
	}
	
	public static bool IsDestroyed
	{
		get { return _instance == null; }
	}
}
