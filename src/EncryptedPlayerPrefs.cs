/*
 * Stores ints, floats, strings, 2D vectors and int arrays in PlayerPrefs as text, each encrypted
 * with AES-CBC and saved under a SHA-256 hash of its name. Every setter turns its value into
 * invariant-culture text and hands it to Set. Every getter reads that text back through Get and
 * parses it, falling back to its default when Get gives null or the text does not parse. Writes
 * stay in PlayerPrefs until Save is called.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// PlayerPrefs with hashed keys and AES-encrypted values, so the saved file shows no plain value.
/// A value that does not decrypt counts as missing.
/// </summary>
public static class EncryptedPlayerPrefs
{
	/// <summary>
	/// A 32-byte SHA-256 digest, so AES runs with a 256-bit key.
	/// </summary>
	private static readonly byte[] secret = SHA256.HashData(Encoding.UTF8.GetBytes("akubi-sweets-prefs"));

	private static string Key(string key)
	{
		// The same name always hashes to the same 64-character hex key, so Get, Set and DeleteKey
		// all reach the same entry.
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("User|" + key)));
	}

	private static void Set(string key, string value)
	{
		using (Aes aes = Aes.Create()) {
			aes.Key = secret;
			// Aes.Create gives a fresh random IV, which is stored in front of the ciphertext.
			byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
			PlayerPrefs.SetString(Key(key), Convert.ToBase64String(aes.IV.Concat(data).ToArray()));
		}
	}

	private static string Get(string key)
	{
		string stored = PlayerPrefs.GetString(Key(key), null);
		if (string.IsNullOrEmpty(stored)) {
			return null;
		}
		try {
			byte[] raw = Convert.FromBase64String(stored);
			using (Aes aes = Aes.Create()) {
				aes.Key = secret;
				// Bytes 0 to 15 are that IV and the rest is the ciphertext; data that fails the
				// padding check lands in the catch below.
				return Encoding.UTF8.GetString(aes.DecryptCbc(raw.AsSpan(16).ToArray(), raw.AsSpan(0, 16).ToArray()));
			}
		} catch (FormatException) {
			return null;
		} catch (CryptographicException) {
			return null;
		}
	}

	public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
	public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	public static void SetString(string key, string value) { Set(key, value); }

	public static int GetInt(string key, int defaultValue = 0)
	{
		int value;
		return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		float value;
		return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return Get(key) ?? defaultValue;
	}

	public static void SetVector2(string key, Vector2 value)
	{
		Set(key, value.x.ToString("R", CultureInfo.InvariantCulture) + "," + value.y.ToString("R", CultureInfo.InvariantCulture));
	}

	public static Vector2 GetVector2(string key, Vector2 defaultValue)
	{
		string[] parts = (Get(key) ?? string.Empty).Split(',');
		if (parts.Length != 2) {
			return defaultValue;
		}
		return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
	}

	public static void SetIntArray(string key, int[] values)
	{
		Set(key, string.Join(",", values.Select(v => v.ToString(CultureInfo.InvariantCulture))));
	}

	/// <summary>
	/// A missing key gives an empty array.
	/// </summary>
	public static int[] GetIntArray(string key)
	{
		string stored = Get(key);
		if (string.IsNullOrEmpty(stored)) {
			return new int[0];
		}
		// SetIntArray of {3, 0, 1} stores "3,0,1"; an empty array stores "", which comes back here
		// as an empty array.
		return stored.Split(',').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
	}

	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(Key(key)); }

	public static void Save() { PlayerPrefs.Save(); }
}
