using System;
using System.Security.Cryptography;
using System.Text;

namespace elbeRo.Security
{
    /// <summary>
    /// DES encryption of strings. The 8-byte key and the 8-byte initialisation vector are the two
    /// halves of the MD5 hash of the secret, so the same secret always decrypts what it
    /// encrypted. The cipher text is coded in base64.
    /// </summary>
    public class DESEncryption : IEncryption
    {
        public string Encrypt(string plainText, string secret)
        {
            using (var des = Create(secret))
            using (var encryptor = des.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Returns false, with plainText null, when the text is empty, not base64, or was not
        /// encrypted with this secret.
        /// </summary>
        public bool TryDecrypt(String cipherText, string secret, out string plainText)
        {
            plainText = null;
            if (string.IsNullOrEmpty(cipherText))
            {
                return false;
            }
            try
            {
                byte[] cipher = Convert.FromBase64String(cipherText);
                using (var des = Create(secret))
                using (var decryptor = des.CreateDecryptor())
                {
                    var decoding = new UTF8Encoding(false, true);
                    plainText = decoding.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
                    return true;
                }
            }
            catch (FormatException)
            {
            }
            catch (CryptographicException)
            {
            }
            catch (ArgumentException)
            {
            }
            plainText = null;
            return false;
        }

        private static DES Create(string secret)
        {
            byte[] hash;
            using (var md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(secret ?? string.Empty));
            }
            var des = DES.Create();
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            var key = new byte[8];
            var iv = new byte[8];
            Array.Copy(hash, 0, key, 0, 8);
            Array.Copy(hash, 8, iv, 0, 8);
            des.Key = key;
            des.IV = iv;
            return des;
        }
    }
}
