using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES-256 (CBC, PKCS7) of strings to base64 text and back, as MD5Prefs stores its values.
/// </summary>
public class AES256Cipher
{
    // 32 bytes for AES-256; its first 16 bytes are the IV.
    private const string key = "PLACEHOLDER_AES_KEY_0123456789AB";

    public static string AES_encrypt(string input)
    {
        byte[] plain = Encoding.UTF8.GetBytes(input != null ? input : string.Empty);

        using (Aes aes = CreateAes())
        using (ICryptoTransform encryptor = aes.CreateEncryptor())
        {
            return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
        }
    }

    /// <summary>
    /// An empty input (a key PlayerPrefs lacks) gives an empty string.
    /// </summary>
    public static string AES_decrypt(string input)
    {
        if (string.IsNullOrEmpty(input))
        {
            return string.Empty;
        }

        byte[] cipher = Convert.FromBase64String(input);

        using (Aes aes = CreateAes())
        using (ICryptoTransform decryptor = aes.CreateDecryptor())
        {
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
        }
    }

    private static Aes CreateAes()
    {
        byte[] keyBytes = Encoding.UTF8.GetBytes(key);

        Aes aes = Aes.Create();
        aes.KeySize = 256;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = keyBytes;
        aes.IV = new ArraySegment<byte>(keyBytes, 0, 16).ToArray();
        return aes;
    }
}
