// Stand-in for the global PlayerPrefsUtility (Sabresaurus): values kept as they are in PlayerPrefs under "ENC-" + the key.
using Sabresaurus.PlayerPrefsExtensions;
using UnityEngine;

public static class PlayerPrefsUtility
{
    private const string KeyPrefix = "ENC-";

    public static int GetEncryptedInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(StoredKey(key), defaultValue);
    }

    public static void SetEncryptedInt(string key, int value)
    {
        PlayerPrefs.SetInt(StoredKey(key), value);
    }

    public static string GetEncryptedString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(StoredKey(key), defaultValue);
    }

    public static void SetEncryptedString(string key, string value)
    {
        PlayerPrefs.SetString(StoredKey(key), value);
    }

    /// <summary>The name GameSaveManager rebuilds when it deletes a key.</summary>
    private static string StoredKey(string key)
    {
        return KeyPrefix + SimpleEncryption.EncryptString(key);
    }
}
