// Replacement for EncryptedPlayerPrefs (a small third-party save helper), written from its
// callers in src/; not its code. The value is stored in PlayerPrefs as is, with a check under
// key + "_chk": the MD5 hex of the value followed by one of the secret keys. A value whose check
// matches none of the keys, or a missing value, reads as the default.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys;

	public static void SetInt(string key, int value)
	{
		string[] k = Keys();
		// A fixed rule picks the secret key, so saving draws nothing from the game's Random.
		int sum = 0;
		foreach (char c in key) sum += c;
		string secret = k[(int)((uint)(sum + value) % (uint)k.Length)];
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(key + "_chk", Check(value, secret));
	}

	public static int GetInt(string key, int defaultValue)
	{
		if (!PlayerPrefs.HasKey(key)) return defaultValue;
		int value = PlayerPrefs.GetInt(key);
		string check = PlayerPrefs.GetString(key + "_chk", "");
		foreach (string secret in Keys())
		{
			if (Check(value, secret) == check) return value;
		}
		return defaultValue;
	}

	static string[] Keys()
	{
		return (keys == null || keys.Length == 0) ? new string[] { "" } : keys;
	}

	static string Check(int value, string secret)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(value.ToString(CultureInfo.InvariantCulture) + secret));
		return System.Convert.ToHexString(hash).ToLowerInvariant();
	}
}
