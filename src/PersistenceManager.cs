/*
 * Routes every read and write to one IPersistance chosen by the static constructor on first use of
 * the class. HybridPersistance is used when Configuration.Instance.gameType is Hybrid, and
 * PlayerPrefs otherwise.
 */
using UnityEngine;

public static class PersistenceManager
{
	private static IPersistance persistance;

	static PersistenceManager()
	{
		if (Configuration.Instance.gameType == GameType.Hybrid)
		{
			persistance = HybridPersistance.Create();
		}
		else
		{
			persistance = new PlayerPrefsPersistance();
		}
	}

	public static float GetFloat(string key, float defaultValue)
	{
		return persistance.GetFloat(key, defaultValue);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return persistance.GetInt(key, defaultValue);
	}

	public static string GetString(string key, string defaultValue)
	{
		return persistance.GetString(key, defaultValue);
	}

	/// <summary>
	/// Reloads the hybrid store and swaps it in only when its contents differ, returning true in
	/// that case. Unsaved Set calls on the old instance are lost in the swap. Non-hybrid games
	/// always get false.
	/// </summary>
	public static bool RefreshData()
	{
		if (Configuration.Instance.gameType == GameType.Hybrid)
		{
			var newPersistance = HybridPersistance.Create();
			if (!persistance.Equals(newPersistance))
			{
				persistance = newPersistance;
				return true;
			}
		}

		return false;
	}

	public static void Save()
	{
		persistance.Save();
	}

	public static void SetFloat(string key, float value)
	{
		persistance.SetFloat(key, value);
	}

	public static void SetInt(string key, int value)
	{
		persistance.SetInt(key, value);
	}

	public static void SetString(string key, string value)
	{
		persistance.SetString(key, value);
	}
}
