using System;
using System.Security.Cryptography;
using elbeRo.Serialization;

namespace elbeRo.Security
{
    /// <summary>
    /// Defines the interface of an encryption services.
    /// <seealso cref="Cryptography"/>
    /// </summary>
    public interface IEncryption
    {
        /// <summary>
        /// Encrypts a string using the AES encryption. A 256bit secret must be provided
        /// in order to encrypt the text. The resulting text is coded in base64. Decrypting the
        /// generated text will return the plain text.
        /// </summary>
        string Encrypt(string plainText, string secret);

        /// <summary>
        /// Decrypts a text that was encrypted using the Encrypt method in this class. The 
        /// secret that was used for encrypting must be provided in order to decrypt the file.
        /// </summary>
        bool TryDecrypt(String cipherText, string secret, out string plainText);
    }
}
