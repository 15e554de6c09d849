using UnityEngine;

/// <summary>
/// Instance is the newest live T, registered when it wakes; null when there is none.
/// </summary>
public class NullableSingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get { return instance; }
	}

	protected virtual void Awake()
	{
		instance = this as T;
	}
}
