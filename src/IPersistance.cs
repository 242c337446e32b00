/// <summary>
/// Storage of the player's saved values by key. PersistenceManager works through it, on PlayerPrefs
/// or on the hybrid configuration.
/// </summary>
public interface IPersistance
{
	int GetInt(string key, int defaultValue);

	float GetFloat(string key, float defaultValue);

	string GetString(string key, string defaultValue);

	void SetInt(string key, int value);

	void SetFloat(string key, float value);

	void SetString(string key, string value);

	/// <summary>
	/// Writes the values set so far to the storage.
	/// </summary>
	void Save();
}
