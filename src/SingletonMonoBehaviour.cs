using UnityEngine;

/// <summary>
/// As NullableSingletonMonoBehaviour, but it logs an error when there is no instance.
/// </summary>
public class SingletonMonoBehaviour<T> : NullableSingletonMonoBehaviour<T> where T : MonoBehaviour
{
	public static new T Instance
	{
		get
		{
			if (NullableSingletonMonoBehaviour<T>.Instance == null)
			{
				Debug.LogError("There is no " + typeof(T).Name);
			}
			return NullableSingletonMonoBehaviour<T>.Instance;
		}
	}
}
