/*
 * Encrypts and decrypts raw byte arrays with AES and padding turned off, so the output is as long
 * as the input and the input must be whole 16-byte blocks. Each call builds a fresh AES instance
 * and streams the data through a CryptoStream over a MemoryStream, and no state is kept between
 * calls.
 */
using System;
using System.IO;
using AT.Prototypes;

namespace AT.Platforms.Cryptography
{
    public class Aes : CryptoEngineBase
    {

        /// <param name="encyptedData">The encypted data.</param>
        /// <param name="key">The key.</param>
        /// <param name="initVector">The init vector.</param>
        public override byte[] Decrypt(byte[] encyptedData, byte[] key, byte[] initVector)
        {
            if (encyptedData == null)
                throw new ArgumentNullException("encyptedData");
            var decr = new byte[encyptedData.Length];
            using (var myAes = System.Security.Cryptography.Aes.Create())
            {
                myAes.Key = key;
                myAes.IV = initVector;
                myAes.Padding = System.Security.Cryptography.PaddingMode.None;
                myAes.KeySize = 128;

                using (var msDecrypt = new MemoryStream(encyptedData))
                {
                    // The key and IV passed here are what the decryptor uses, whatever the Key, IV
                    // and KeySize properties above hold.
                    var decryptor = myAes.CreateDecryptor(key, initVector);
                    using (var csDecrypt = new System.Security.Cryptography.CryptoStream(msDecrypt, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
                    using (var srDecrypt = new StreamReader(csDecrypt))
                    {
                        int total = 0, read;
                        // A CryptoStream read may return fewer bytes than asked for, so reads
                        // repeat until the buffer holds the input's length or the stream ends.
                        // BaseStream bypasses the StreamReader's text decoding.
                        while (total < decr.Length && (read = srDecrypt.BaseStream.Read(decr, total, decr.Length - total)) > 0)
                            total += read;
                    }
                }
                return decr;
            }
        }

        public override byte[] Encrypt(byte[] decryptedData, byte[] key, byte[] initVector)
        {
            if (decryptedData == null)
                throw new ArgumentNullException("decryptedData");
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                {
                    aes.Key = key;
                    aes.IV = initVector;
                    aes.Padding = System.Security.Cryptography.PaddingMode.None;
                    aes.KeySize = 128;

                    using (var msEncrypt = new MemoryStream())
                    {
                        var encryptor = aes.CreateEncryptor(key, initVector);
                        using (var csEncrypt = new System.Security.Cryptography.CryptoStream(msEncrypt, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
                        {
                            using (var swEncrypt = new StreamWriter(csEncrypt))
                            {
                                // Writing to BaseStream skips text encoding. Disposing the writer
                                // disposes the CryptoStream, which flushes the last block into
                                // msEncrypt.
                                swEncrypt.BaseStream.Write(decryptedData, 0, decryptedData.Length);
                            }

                            // MemoryStream.ToArray still works after the stream is closed, so it
                            // returns the fully flushed ciphertext.
                            return msEncrypt.ToArray();
                        }
                    }
                }
            }

        }
    }
}
