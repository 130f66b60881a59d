// Stand-in for the EncryptedPlayerPrefs plug-in: values kept in PlayerPrefs under their own keys, each with a check value (MD5 of key, value and one of `keys`); a value changed outside the game reads as the default.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys;

	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); seal(key, value); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); seal(key, text(value)); }
	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); seal(key, text(value)); }

	public static string GetString(string key, string defaultValue)
	{
		if (!PlayerPrefs.HasKey(key)) return defaultValue;
		string v = PlayerPrefs.GetString(key, defaultValue);
		return intact(key, v) ? v : defaultValue;
	}

	public static int GetInt(string key, int defaultValue)
	{
		if (!PlayerPrefs.HasKey(key)) return defaultValue;
		int v = PlayerPrefs.GetInt(key, defaultValue);
		return intact(key, text(v)) ? v : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		if (!PlayerPrefs.HasKey(key)) return defaultValue;
		float v = PlayerPrefs.GetFloat(key, defaultValue);
		return intact(key, text(v)) ? v : defaultValue;
	}

	static string text(int v) { return v.ToString(CultureInfo.InvariantCulture); }
	static string text(float v) { return v.ToString("R", CultureInfo.InvariantCulture); }
	static string checkKey(string key) { return key + "_check"; }

	static void seal(string key, string value) { PlayerPrefs.SetString(checkKey(key), check(key, value)); }

	static bool intact(string key, string value)
	{
		if (PlayerPrefs.GetString(checkKey(key), "") == check(key, value)) return true;
		Debug.Log("EncryptedPlayerPrefs: check failed for '" + key + "', using the default");
		return false;
	}

	// the secret is the entry of `keys` picked by the key's characters
	static string check(string key, string value)
	{
		string secret = "";
		if (keys != null && keys.Length > 0) {
			int sum = 0;
			foreach (char c in key) sum += c;
			secret = keys[sum % keys.Length] ?? "";
		}
		using (MD5 md5 = MD5.Create()) {
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key + "\n" + value + "\n" + secret));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash) sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}
