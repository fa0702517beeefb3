/*
 * Lazy per-type singleton base: Instance returns the cached object, else searches the scene, else
 * instantiates a Resources prefab named after the type, logging an error if all fail.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					T prefab = Resources.Load<T>(typeof(T).ToString());
					if (prefab != null)
						_instance = Instantiate(prefab) as T;
					if (_instance == null)
					{
						Debug.LogError("MonoSingleton was not instantiated and could not be found in scene or resources!");
					}
				}
			}
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		// Each Awake overwrites the cache, so the most recently woken instance wins.
		_instance = this as T;
	}

	public static T GetInstance()
	{
		return Instance;
	}
}
