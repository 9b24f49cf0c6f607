using UnityEngine;

/// <summary>
/// Base of the MonoBehaviour singletons. Instance is the live object of T in the loaded scenes:
/// it is looked up on first use and kept while it lives. A destroyed object compares equal to
/// null, so it is looked up again then, and Instance is null while there is none.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
		instance = this as T;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
