/*
 * Keeps int, float and string settings in three in-memory dictionaries and stores them together as
 * one blob. Save serializes the object to JSON, UTF-8 encodes it, passes it through
 * GameLogic.LocalCrypt.crypt, Base64-encodes it and hands the result to
 * SlibBridge.Instance.PushGhcnf. Load reverses those steps on the text from GetGhcnf. Setters only
 * change memory until Save is called. Equals compares contents, which lets
 * PersistenceManager.RefreshData tell whether a reloaded copy differs from the current one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class HybridPersistance : IPersistance
{
	public Dictionary<string, int> intValues;

	public Dictionary<string, float> floatValues;

	public Dictionary<string, string> stringValues;

	/// <summary>
	/// A missing key returns defaultValue, so the caller cannot tell it apart from a stored value
	/// that happens to equal defaultValue.
	/// </summary>
	public int GetInt(string key, int defaultValue)
	{
		int value;

		if (!this.intValues.TryGetValue(key, out value))
		{
			value = defaultValue;
		}

		return value;
	}

	public float GetFloat(string key, float defaultValue)
	{
		float value;

		if (!this.floatValues.TryGetValue(key, out value))
		{
			value = defaultValue;
		}

		return value;
	}

	public string GetString(string key, string defaultValue)
	{
		string value;

		if (!this.stringValues.TryGetValue(key, out value))
		{
			value = defaultValue;
		}

		return value;
	}

	public void Save()
	{
		JSONSerializer serializer = new JSONSerializer();
		string jsonText = serializer.Serialize(this);

		byte[] bytes = Encoding.UTF8.GetBytes(jsonText);
		MemoryStream memoryStream = new MemoryStream(bytes);
		// Save and Load both read the stream's contents after the LocalCrypt call, so crypt and
		// decrypt must stay paired and run in reverse order.
		GameLogic.LocalCrypt.crypt(memoryStream);
		string base64Text = Convert.ToBase64String(memoryStream.ToArray());

		SlibBridge.Instance.PushGhcnf(base64Text);
	}

	public void SetFloat(string key, float value)
	{
		this.floatValues[key] = value;
	}

	public void SetInt(string key, int value)
	{
		this.intValues[key] = value;
	}

	public void SetString(string key, string value)
	{
		this.stringValues[key] = value;
	}

	public static HybridPersistance Create()
	{
		// Load returns null either when nothing is stored or when decoding fails, and both cases
		// give a fresh, empty store.
		HybridPersistance hybridPersistance = Load();

		if (hybridPersistance == null)
		{
			hybridPersistance = new HybridPersistance();
		}

		return hybridPersistance;
	}

	public HybridPersistance()
	{
		this.CreateNewDictionaries();
	}

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(null, obj))
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj.GetType() != this.GetType())
		{
			return false;
		}
		return this.Equals((HybridPersistance)obj);
	}

	public override int GetHashCode()
	{
		unchecked
		{
			// Only the dictionary sizes are hashed, so stores that Equals treats as equal share a
			// hash. With 2 floats, 3 ints and 1 string: (2*397)^3 = 793, then (793*397)^1 =
			// 314820. The unchecked block lets larger products wrap instead of throwing.
			var hashCode = this.floatValues != null ? this.floatValues.Count : 0;
			hashCode = (hashCode * 397) ^ (this.intValues != null ? this.intValues.Count : 0);
			hashCode = (hashCode * 397) ^ (this.stringValues != null ? this.stringValues.Count : 0);
			return hashCode;
		}
	}

	/// <summary>
	/// Equal counts, plus every key here mapping to the same value in other, also rule out extra
	/// keys in other. Floats may differ by at most float.Epsilon.
	/// </summary>
	protected bool Equals(HybridPersistance other)
	{
		if (other.floatValues.Count != this.floatValues.Count || other.intValues.Count != this.intValues.Count || other.stringValues.Count != this.stringValues.Count)
		{
			return false;
		}

		foreach (var floatValue in this.floatValues)
		{
			float otherFloat;
			if (!other.floatValues.TryGetValue(floatValue.Key, out otherFloat) || Math.Abs(otherFloat - floatValue.Value) > float.Epsilon)
			{
				Debug.Log("Float values NOT equals");
				return false;
			}
		}

		Debug.Log("Float values equals");

		foreach (var intValue in this.intValues)
		{
			int otherInt;
			if (!other.intValues.TryGetValue(intValue.Key, out otherInt) || otherInt != intValue.Value)
			{
				Debug.Log("Int values Not equals");
				return false;
			}
		}

		Debug.Log("Int values equals");

		foreach (var stringValue in this.stringValues)
		{
			string otherString;
			if (!other.stringValues.TryGetValue(stringValue.Key, out otherString) || otherString != stringValue.Value)
			{
				Debug.Log("String values Not equals");
				return false;
			}
		}

		Debug.Log("String values equals");

		return true;
	}

	private static HybridPersistance Load()
	{
		string base64Text = SlibBridge.Instance.GetGhcnf();

		if (!string.IsNullOrEmpty(base64Text))
		{
			try
			{
				byte[] bytes = Convert.FromBase64String(base64Text);
				MemoryStream memoryStream = new MemoryStream(bytes);
				GameLogic.LocalCrypt.decrypt(memoryStream);

				string jsonText = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
				JSONSerializer jsonSerializer = new JSONSerializer();
				return jsonSerializer.Deserialize<HybridPersistance>(jsonText);
			}
			catch
			{
				// Any failure in the Base64, decryption, UTF-8 or JSON steps becomes null, which
				// Create turns into an empty store.
				return null;
			}
		}

		return null;
	}

	private void CreateNewDictionaries()
	{
		this.floatValues = new Dictionary<string, float>();
		this.intValues = new Dictionary<string, int>();
		this.stringValues = new Dictionary<string, string>();
	}
}
