// Stand-in for the EncryptedPlayerPrefs plug-in: strings kept AES-encrypted in PlayerPrefs under hashed key names.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    // Secrets the game sets before any read or write; the AES key is derived from them.
    public static string[] keys;

    public static void SetString(string key, string value)
    {
        using (Aes aes = NewAes())
        {
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value ?? ""), aes.IV);
            byte[] data = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(data, 0);
            cipher.CopyTo(data, aes.IV.Length);
            PlayerPrefs.SetString(StoredKey(key), Convert.ToBase64String(data));
        }
    }

    // The default when the key is missing or its value does not decrypt with the current keys.
    public static string GetString(string key, string defaultValue = "")
    {
        if (!HasKey(key))
        {
            return defaultValue;
        }
        try
        {
            byte[] data = Convert.FromBase64String(PlayerPrefs.GetString(StoredKey(key)));
            using (Aes aes = NewAes())
            {
                byte[] iv = new byte[16];
                Array.Copy(data, iv, iv.Length);
                byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
                return Encoding.UTF8.GetString(plain);
            }
        }
        catch (Exception e) when (e is CryptographicException || e is FormatException || e is ArgumentException)
        {
            return defaultValue;
        }
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(StoredKey(key));
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(StoredKey(key));
    }

    static string StoredKey(string key)
    {
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(key)));
    }

    static Aes NewAes()
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("\n", keys ?? new string[0])));
        return aes;
    }
}
