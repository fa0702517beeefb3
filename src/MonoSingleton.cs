using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static object _instance;
	public static T Instance
	{
		get
		{
			// Lookup order is the cached instance, then the scene, then a Resources prefab named
			// after T's full type name.
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					_instance = Instantiate(Resources.Load<T>(typeof(T).ToString()));
					if (_instance == null)
					{
						Debug.LogError("MonoSingleton was not instantiated and could not be found in scene or resources!");
					}
				}
			}
			return (T)_instance;
		}
	}

	protected virtual void Awake()
	{
		// Each Awake overwrites the cache, so the last one awoken wins; extra instances are not
		// destroyed.
		_instance = this;
	}

	public static T GetInstance()
	{
		return Instance;
	}
}
