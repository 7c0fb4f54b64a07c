/*
 * Wraps PlayerPrefs so that stored values are obscured and checked. Keys are stored reversed. Each
 * value is XORed with a per-install key, encoded as Base64, followed by a 20-character checksum of
 * the plaintext, and the whole string is then reversed. The key combines the device identifier,
 * privateKey and a random string saved on first use. A value that fails to decode or fails its
 * checksum reads as the caller's default. The typed accessors go through strings, and the
 * SetDefault methods write only over a value that reads as empty, zero or false.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;

public class EncryptedPrefs {	
	// Change this to your own, random characters set.
	// Do not use the same, or similar one.
	// Then, keep it safe, be secret.
	// When you change this, you lose all of your data.
	static string privateKey = "YOUR_PRIVATE_KEY";
	/// <summary>
	/// decrypt splits the stored string at this length, and Hash pads its output to it.
	/// </summary>
	static int HashLength = 20;
	
	// Generate key.
	// Key depends on user's device.
	// Also, key depends on privateKey.
	static string getKey () {
		// InstalledAt is stored in plain text. If it is deleted, a new key is made, and every
		// earlier value then fails its checksum and reads as the default.
		string installedAt = PlayerPrefs.GetString ("InstalledAt", string.Empty);
		if (installedAt == string.Empty) {
			installedAt = RandomString (7);
			PlayerPrefs.SetString ("InstalledAt", installedAt);
		}
		
		return Hash (SystemInfo.deviceUniqueIdentifier + privateKey + installedAt);
	}
	
	static string getWrongKey () {
		return Hash (SystemInfo.deviceUniqueIdentifier + privateKey + RandomString (7));
	}
	
	/// <summary>
	/// Each random byte, taken modulo the character set's length, picks one character. A negative
	/// length gives an empty string.
	/// </summary>
	static string RandomString(int length){
		const string chars = "ABJKLZ':?/><01234DEFG5CHI6789!@MNOPQRS#$%^&*(TXY)_-+}{UVW";
		byte[] bytes = new byte[Math.Max(length, 0)];
		using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider ()) {
			rng.GetBytes (bytes);
		}
		return new string(bytes.Select(b => chars[b % chars.Length]).ToArray());
		
	}
	
	/// <summary>
	/// The key repeats cyclically over the text. XOR with the same key twice restores the input, so
	/// this one function both encrypts and decrypts.
	/// </summary>
	static string XOREncryptOrDecrypt (string text, string key) {
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < text.Length; i++) {
			sb.Append ((char)(text [i] ^ key [i % key.Length]));
		}
		return sb.ToString ();
	}
	
	static string reverseString (string input) {
		char[] a = input.ToCharArray ();
		Array.Reverse (a);
		return new string (a);
	}
	
	// Simple, for simple use.
	// This hash function is not cryptographically strong.
	static string Hash (string input){
		unchecked {
			// Wrapping 64-bit multiply-add over the characters. The decimal result is padded with
			// 'A' to 20 characters, so a result of 12345 becomes "12345" followed by 15 'A's.
			ulong result = 3074457345618258791ul;
			for (int i = 0; i < input.Length; ++i) {
				result += input[i];
				result *= 3074457345618258799ul;
			}
			
			string hash = result.ToString();
			if(hash.Length < HashLength) {
				hash += new string('A', HashLength - hash.Length);
			}
			else if(hash.Length > HashLength){
				hash = hash.Substring(0, HashLength);
			}
			return hash;
		}
	}
	
	static string encrypt (string input) {
		string key = getKey ();
		string encData = XOREncryptOrDecrypt (input, key);
		// XOR output can hold any character, so it goes through UTF-8 and Base64 to become
		// storable text.
		var encoded = System.Text.Encoding.UTF8.GetBytes (encData);
		return reverseString (Convert.ToBase64String (encoded) + Hash (input));
	}
	
	/// <summary>
	/// Reverses the stored string, then splits off the last 20 characters as the checksum. It
	/// decodes the rest and XORs it back. A checksum mismatch or malformed input throws, and
	/// GetString catches that.
	/// </summary>
	static string decrypt (string input) {
		string key = getKey();
		input = reverseString (input);
		string encData = input.Substring (0, input.Length - HashLength);
		string hash = input.Substring (input.Length - HashLength, HashLength);
		
		var decoded = Convert.FromBase64String (encData);
		string encData64 = Encoding.UTF8.GetString (decoded);
		string data = XOREncryptOrDecrypt (encData64, key);
		
		if (Hash(data) != hash) {
			throw new System.Collections.Generic.KeyNotFoundException();
		}
		
		return data;
	}
	
	/// <summary>
	/// Key names are only reversed, so "credits" is stored as "stiderc".
	/// </summary>
	static string encryptKey (string input) {
		char[] a = input.ToCharArray ();
		Array.Reverse (a);
		return new string (a);
	}
	
	static string decryptKey (string input) {
		char[] a = input.ToCharArray ();
		Array.Reverse (a);
		return new string (a);
	}
	
	/// <summary>
	/// A missing key, or any failure while decrypting, returns defaultValue.
	/// </summary>
	public static string GetString (string key, string defaultValue = "") {
		string encKey = encryptKey (key);
		
		if (!PlayerPrefs.HasKey (encKey)) {
			return defaultValue;
		}
		try {
			string data = decrypt (PlayerPrefs.GetString (encKey));
			return data;
		}catch (Exception) {
			return defaultValue;
		}
	}
	
	public static void SetString (string key, string value) {
		string encKey = encryptKey (key);
		string encData = encrypt (value);
		
		PlayerPrefs.SetString (encKey, encData);
	}

	/// <summary>
	/// A stored empty string counts as unset and is overwritten.
	/// </summary>
	public static void SetDefaultString (string key, string value) {
		string current = GetString (key, string.Empty);
		if (current == string.Empty && value != string.Empty) {
			SetString (key, value);
		}
	}
	
	public static float GetFloat (string key, float defaultValue = 0) {
		float result;
		// The default goes in as a string, so a missing key parses back to the same default.
		bool success = float.TryParse (GetString (key, defaultValue.ToString ()), out result);
		return success ? result : defaultValue;
	}
	
	public static void SetFloat (string key, float value) {
		SetString (key, value.ToString ());
	}

	/// <summary>
	/// A stored 0 counts as unset and is replaced.
	/// </summary>
	public static void SetDefaultFloat (string key, float value) {
		float current = GetFloat (key, 0);
		if (current == 0 && value != 0) {
			SetFloat (key, value);
		}
	}

	public static bool GetBool (string key, bool defaultValue = false) {
		bool result;
		bool success = bool.TryParse (GetString (key, defaultValue.ToString ()), out result);
		return success ? result : defaultValue;
	}
	
	public static void SetBool (string key, bool value) {
		SetString (key, value.ToString ());
	}

	/// <summary>
	/// Can only turn a false value into true; it never writes false.
	/// </summary>
	public static void SetDefaultBool (string key, bool value) {
		bool current = GetBool (key);
		if (!current && value) {
			SetBool (key, value);
		}
	}

	public static int GetInt (string key, int defaultValue = 0) {
		int result;
		bool success = int.TryParse (GetString (key, defaultValue.ToString ()), out result);
		return success ? result : defaultValue;
	}
	
	public static void SetInt (string key, int value) {
		SetString (key, value.ToString ());
	}

	/// <summary>
	/// A stored 0 counts as unset. For example, SetDefaultInt("credits", 500) over a stored 0
	/// writes 500.
	/// </summary>
	public static void SetDefaultInt (string key, int value) {
		int current = GetInt (key);
		if (current == 0 && value != 0) {
			SetInt (key, value);
		}
	}

}
