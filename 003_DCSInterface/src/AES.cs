/*
 * Encrypts and decrypts with AES in CBC mode with PKCS7 padding, using a 32-byte key built from
 * the UTF-8 bytes of the given text. The IV is the first 16 bytes of that key. The string methods
 * convert between UTF-8 text and Base64. Every call builds a new Aes object through Create, so no
 * cipher state is kept between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DCS.Common
{
    /// <summary>
    /// AES加解密：密钥为给定的文本（UTF8，补零或截取到32字节），向量取密钥的前16字节
    /// </summary>
    public class AES
    {
        private readonly byte[] _key = new byte[32];
        private readonly byte[] _iv = new byte[16];

        public AES(string key)
        {
            // A null key counts as empty. Bytes past 32 are dropped, and a short key leaves zeros
            // at the end: "key-one" fills 7 bytes and leaves 25 zero bytes.
            byte[] keyBytes = Encoding.UTF8.GetBytes(key ?? "");
            Array.Copy(keyBytes, _key, Math.Min(keyBytes.Length, _key.Length));
            // The IV comes from the key, so both ends need only the key text to decrypt.
            Array.Copy(_key, _iv, _iv.Length);
        }

        /// <summary>
        /// 加密文本，返回Base64
        /// </summary>
        public string AESEncrypt(string plainText)
        {
            byte[] data = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(AESEncrypt(data, 0, data.Length));
        }

        /// <summary>
        /// 解密Base64文本；不是用此密钥加密的文本会抛出异常
        /// </summary>
        public string AESDecrypt(string cipherText)
        {
            // Convert.FromBase64String throws FormatException on text that is not Base64.
            byte[] data = Convert.FromBase64String(cipherText);
            using (ICryptoTransform t = Create().CreateDecryptor())
            {
                // Ciphertext made with another key normally fails the PKCS7 padding check here and
                // throws.
                return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 加密缓冲区中从offset开始的count个字节
        /// </summary>
        public byte[] AESEncrypt(byte[] buffer, int offset, int count)
        {
            using (ICryptoTransform t = Create().CreateEncryptor())
            {
                return t.TransformFinalBlock(buffer, offset, count);
            }
        }

        private SymmetricAlgorithm Create()
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = _key;
            aes.IV = _iv;
            return aes;
        }
    }
}
