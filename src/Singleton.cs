/*
 * Gives lazy global access to one component of type T: the first one found in the scene, or, when
 * none exists, one added to a newly created GameObject.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T) FindObjectOfType(typeof(T));
				if (FindObjectsOfType(typeof(T)).Length > 1)
				{
					return instance;
				}

				if (instance == null)
				{
					GameObject singleton = new GameObject();
					singleton.name = "(singleton) " + typeof(T).ToString();
					instance = singleton.AddComponent<T>();

					// Only a created instance survives scene loads; one found in the scene is not
					// marked this way.
					DontDestroyOnLoad(singleton);
				}
			}

			return instance;
		}
	}

	private static T instance;
}
