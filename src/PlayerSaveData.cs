/*
 * Stores integer preferences under each key's enum name and saves at once; GetData boxes an int,
 * so T must be int or object.
 */
using UnityEngine;

public class PlayerSaveData
{
	public enum PlayerPrefsKey
	{
		IsReview,
	}

	public static readonly PlayerSaveData Instance = new PlayerSaveData();

	public T GetData<T>(PlayerPrefsKey key)
	{
		return (T)(object)PlayerPrefs.GetInt(key.ToString());
	}

	public void SaveData(PlayerPrefsKey key, int value)
	{
		PlayerPrefs.SetInt(key.ToString(), value);
		PlayerPrefs.Save();
	}
}
