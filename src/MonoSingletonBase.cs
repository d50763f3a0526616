using UnityEngine;

/// <summary>
/// Finds or creates the one T, and keeps it across scenes.
/// </summary>
public class MonoSingletonBase<T> : MonoBehaviour where T : MonoSingletonBase<T>
{
	private static T mInstance;
	public static T Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType<T>();
				if (mInstance == null)
				{
					mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				DontDestroyOnLoad(mInstance.gameObject);
			}
			return mInstance;
		}
	}
}
