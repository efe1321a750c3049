// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat), written for this project from its callers.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    // Keys and values are XOR-ed and base64-encoded, then kept in PlayerPrefs.
    public static class ObscuredPrefs
    {
        private const string CryptoKey = "e806f6";

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetString(EncryptKey(key), Obscure(value.ToString(), key + CryptoKey));
        }

        /// <summary>
        /// Unlike the toolkit's, the stored string carries no type mark or hash, so an altered
        /// entry goes unnoticed and GetInt simply parses whatever the XOR gives back.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            string encryptedKey = EncryptKey(key);
            if (!PlayerPrefs.HasKey(encryptedKey))
            {
                return defaultValue;
            }
            byte[] data = Xor(Convert.FromBase64String(PlayerPrefs.GetString(encryptedKey)), key + CryptoKey);
            return int.Parse(Encoding.UTF8.GetString(data));
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(EncryptKey(key));
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        private static string EncryptKey(string key)
        {
            return Obscure(key, CryptoKey);
        }

        private static string Obscure(string text, string cryptoKey)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text), cryptoKey));
        }

        private static byte[] Xor(byte[] data, string cryptoKey)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(cryptoKey);
            byte[] result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = (byte)(data[i] ^ keyBytes[i % keyBytes.Length]);
            }
            return result;
        }
    }
}
