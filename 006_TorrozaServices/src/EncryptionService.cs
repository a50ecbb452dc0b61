/*
 * Turns a string into AES ciphertext and back, using whatever key and IV the caller passes.
 * Encryption writes the text through a StreamWriter into a CryptoStream over a MemoryStream.
 * Decryption reverses that chain with a StreamReader over a CryptoStream that reads the bytes.
 * Neither method keeps state, so a round trip needs the same key and IV passed to both.
 */
using System.Security.Cryptography;
using System;
using System.IO;
using Torroza.Models.Models.SonarServer;

namespace Torroza.Services
{
    public class EncryptionService : IEncryptionService {
        public byte[] EncryptStringToBytes_Aes(string plainText, byte[] key, byte[] iv)
        {
            // An empty string is rejected as well as null, so there is always at least one
            // character to encrypt.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");
            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException("iv");
            byte[] encrypted;

            using (var aesAlg = Aes.Create())
            {
                // A key whose length is not a valid AES size (16, 24 or 32 bytes) throws when
                // assigned here.
                aesAlg.Key = key;
                aesAlg.IV = iv;

                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (var swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }

                        // This is read only after the writer is disposed, because disposing it
                        // closes the CryptoStream, which flushes the final padded block. With the
                        // default PKCS7 padding, a 5-byte text gives 16 bytes and a 16-byte text
                        // gives 32.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            return encrypted;
        }

        public string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] key, byte[] iv)
        {
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException("cipherText");
            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");
            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException("iv");

            string plaintext = null;

            using(var aesAlg = Aes.Create())
            {
                aesAlg.Key = key;
                aesAlg.IV = iv;

                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                using(var msDecrypt = new MemoryStream(cipherText))
                {
                    using(var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using(var srDecrypt = new StreamReader(csDecrypt))
                        {
                            // A key or IV that differs from the one used for encryption normally
                            // fails the padding check here and throws.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }

            return plaintext;
        }
    }
}
