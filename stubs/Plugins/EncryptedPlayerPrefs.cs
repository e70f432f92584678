// Replaces the EncryptedPlayerPrefs plug-in: ints in PlayerPrefs, each stored with a check made from the keys.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static string[] keys;

    public static int GetInt(string key, int defaultValue)
    {
        if (!PlayerPrefs.HasKey(key) || !PlayerPrefs.HasKey(CheckKey(key)))
        {
            return defaultValue;
        }
        int value = PlayerPrefs.GetInt(key);
        // A value changed without its check, or saved under other keys, is not trusted.
        return PlayerPrefs.GetString(CheckKey(key)) == Check(key, value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetString(CheckKey(key), Check(key, value));
    }

    private static string CheckKey(string key)
    {
        return key + "_check";
    }

    private static string Check(string key, int value)
    {
        string source = key + "|" + value + "|" + string.Join("|", keys);
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(source)));
    }
}
