/*
 * Passes each get, set and save straight to Unity's PlayerPrefs. This class keeps no state of its
 * own, and Save calls PlayerPrefs.Save to write pending changes.
 */
using UnityEngine;

public class PlayerPrefsPersistance : IPersistance
{
	public int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public void Save()
	{
		PlayerPrefs.Save();
	}

	public void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public PlayerPrefsPersistance()
	{
	}
}
