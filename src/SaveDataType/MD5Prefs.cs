using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

namespace SaveDataType
{
    /// <summary>
    /// Wraps PlayerPrefs so that keys are stored as MD5 hashes and values as AES-encrypted strings.
    /// Callers always pass the plain key.
    /// </summary>
    public class MD5Prefs : MonoBehaviour
    {
        /// <summary>
        /// MD5 HASH 사용
        /// </summary>
        /// <param name="str">값</param>
        /// <returns>Key 값</returns>
        private static string MD5HashFunc(string str)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // ASCII encoding turns non-ASCII characters into '?', so keys that differ only in
            // those characters hash to the same key.
            Byte[] byteArr = Encoding.ASCII.GetBytes(str);

            byteArr = new MD5CryptoServiceProvider().ComputeHash(byteArr);

            for (int i = 0; i < byteArr.Length; ++i)
            {
                // "X2" gives two upper-case hex digits per byte, so the 16-byte digest becomes a
                // 32-character key.
                stringBuilder.Append(byteArr[i].ToString("X2"));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// 문자열 암호화
        /// </summary>
        /// <param name="key">키 값</param>
        /// <param name="value">저장 문자열</param>
        public static void mSetString(string key, string value)
        {
            string md5key = MD5HashFunc(key);

            // AES256 암호화
            string aes256value = AES256Cipher.AES_encrypt(value);
            PlayerPrefs.SetString(md5key, aes256value);
        }

        /// <summary>
        /// 문자열 얻어오기
        /// </summary>
        /// <param name="key">키값</param>
        /// <returns>문자열</returns>
        public static string mGetString(string key)
        {
            string md5key = MD5HashFunc(key);
            string aes256value = PlayerPrefs.GetString(md5key);

            string value = AES256Cipher.AES_decrypt(aes256value);

            return value;
        }

        /// <summary>
        /// Int 암호화
        /// </summary>
        /// <param name="key">키 값</param>
        /// <param name="value">저장 Int</param>
        public static void mSetInt(string key, int value)
        {
            // Ints are stored as encrypted text rather than through PlayerPrefs.SetInt, so they
            // must be read back with mGetInt and not PlayerPrefs.GetInt.
            string md5key = MD5HashFunc(key);

            string aes256value = AES256Cipher.AES_encrypt(value.ToString());
            PlayerPrefs.SetString(md5key, aes256value);
        }

        /// <summary>
        /// Int 얻어오기
        /// </summary>
        /// <param name="key">키값</param>
        /// <returns>Int</returns>
        public static int mGetInt(string key)
        {
            string md5key = MD5HashFunc(key);
            string aes256value = PlayerPrefs.GetString(md5key);

            // int.Parse throws if the decrypted text is not an integer.
            int value = int.Parse(AES256Cipher.AES_decrypt(aes256value));

            return value;
        }

        /// <summary>
        /// Float 암호화
        /// </summary>
        /// <param name="key">키 값</param>
        /// <param name="value">저장 Float</param>
        public static void mSetFloat(string key, float value)
        {
            string md5key = MD5HashFunc(key);

            // ToString uses the current culture, so the stored text depends on the device's
            // culture settings.
            string aes256value = AES256Cipher.AES_encrypt(value.ToString());
            PlayerPrefs.SetString(md5key, aes256value);
        }

        /// <summary>
        /// Float 얻어오기
        /// </summary>
        /// <param name="key">키값</param>
        /// <returns>Float</returns>
        public static float mGetFloat(string key)
        {
            string md5key = MD5HashFunc(key);
            string aes256value = PlayerPrefs.GetString(md5key);

            // float.Parse also uses the current culture; a value saved under a culture with a
            // different decimal separator may fail to parse.
            float value = float.Parse(AES256Cipher.AES_decrypt(aes256value));

            return value;
        }

        /// <summary>
        /// Key확인
        /// </summary>
        /// <param name="key">키값</param>
        /// <returns>키 유무</returns>
        public static bool mHasKey(string key)
        {
            string md5key = MD5HashFunc(key);
            bool haskey = PlayerPrefs.HasKey(md5key);

            return haskey;
        }

        /// <summary>
        /// key 삭제
        /// </summary>
        /// <param name="key">키값</param>
        public static void mDeleteKey(string key)
        {
            string md5key = MD5HashFunc(key);
            PlayerPrefs.DeleteKey(md5key);
        }
    }
}
