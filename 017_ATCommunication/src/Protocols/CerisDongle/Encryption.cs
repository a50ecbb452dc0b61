/*
 * Implements a 32-round XTEA block cipher over 8-byte blocks, used by the dongle configuration
 * payloads. Encrypt and Decrypt both build their round key through GetFullPrivateKey, which
 * patches two bytes of the static key table with KeyPart. Each method rewrites the given array in
 * place, block by block, and returns that same array; bytes past the last whole block are left
 * unchanged.
 */
using System;

namespace AT.Communication.Protocols.CerisDongle
{
    internal class Encryption
    {
        #region Constants

        /// <summary>
        /// Equals 32 × XteaDelta modulo 2^32, so Encrypt's loop ends after exactly 32 rounds and
        /// Decrypt starts its sum from this value.
        /// </summary>
        private const uint XteaLimes = 0xC6EF3720;

        private const uint XteaDelta = 0x9E3779B9;

        private const int KeyPart = 0xFEFE;

        #endregion Constants

        #region Private Fields

        private static readonly uint[] PrivateKey = new uint[]
        {
                                                        0x00000000,
                                                        0x00000000,
                                                        0x00000000,
                                                        0x00000000
                                                    };

        #endregion Private Fields

        #region Internal Methods

        internal static byte[] Encrypt(byte[] bytesToEncrypt)
        {
            var privateKey = GetFullPrivateKey(KeyPart);
            // Integer division skips any tail: 36 bytes give 4 blocks, and bytes 32-35 are not
            // touched.
            int arrCount = bytesToEncrypt.Length / 8;
            for (int i = 0; i < arrCount; i++)
            {
                uint y, z;

                uint sum = 0;
                uint rounds = 0;
                // Each block is read as two big-endian 32-bit words, y from bytes 0-3 and z from
                // bytes 4-7, and is written back the same way.
                y = (uint)bytesToEncrypt[i * 8] << 24 | (uint)bytesToEncrypt[1 + i * 8] << 16 | (uint)bytesToEncrypt[2 + i * 8] << 8 | bytesToEncrypt[3 + i * 8];
                z = (uint)bytesToEncrypt[4 + i * 8] << 24 | (uint)bytesToEncrypt[5 + i * 8] << 16 | (uint)bytesToEncrypt[6 + i * 8] << 8 | bytesToEncrypt[7 + i * 8];
                while (sum != XteaLimes)
                {
                    // y's key word is chosen by sum's low two bits before sum advances; z's key
                    // word is chosen by bits 11-12 after it advances.
                    y += ((z << 4 ^ z >> 5) + z) ^ (sum + privateKey[sum & 3]);
                    sum += XteaDelta;
                    // The long cast widens the XOR, but casting back to uint keeps the low 32
                    // bits, so this matches the uint arithmetic that Decrypt undoes.
                    z += (uint)((y << 4 ^ y >> 5) + y ^ (long)(sum + privateKey[sum >> 11 & 3]));
                    rounds += 1;
                }

                bytesToEncrypt[0 + i * 8] = (byte)(y >> 24);
                bytesToEncrypt[1 + i * 8] = (byte)(y >> 16);
                bytesToEncrypt[2 + i * 8] = (byte)(y >> 8);
                bytesToEncrypt[3 + i * 8] = (byte)y;
                bytesToEncrypt[4 + i * 8] = (byte)(z >> 24);
                bytesToEncrypt[5 + i * 8] = (byte)(z >> 16);
                bytesToEncrypt[6 + i * 8] = (byte)(z >> 8);
                bytesToEncrypt[7 + i * 8] = (byte)z;
            }
            return bytesToEncrypt;
        }

        internal static byte[] Decrypt(byte[] bytesToDecrypt)
        {
            var privateKey = GetFullPrivateKey(KeyPart);

            var arrCount = bytesToDecrypt.Length / 8;
            for (var i = 0; i < arrCount; i++)
            {
                uint y, z;

                var sum = XteaLimes;
                var rounds = 32;

                y = (uint)bytesToDecrypt[i * 8 + 0] << 24 | (uint)bytesToDecrypt[1 + i * 8] << 16 | (uint)bytesToDecrypt[2 + i * 8] << 8 | bytesToDecrypt[3 + i * 8];
                z = (uint)bytesToDecrypt[4 + i * 8] << 24 | (uint)bytesToDecrypt[5 + i * 8] << 16 | (uint)bytesToDecrypt[6 + i * 8] << 8 | bytesToDecrypt[7 + i * 8];
                while ((rounds--) != 0)
                {
                    // Undoes Encrypt's steps in reverse order: z first with the current sum, then
                    // sum steps back, then y.
                    z -= ((y << 4 ^ y >> 5) + y) ^ (sum + privateKey[sum >> 11 & 3]);
                    sum -= XteaDelta;
                    y -= ((z << 4 ^ z >> 5) + z) ^ (sum + privateKey[sum & 3]);
                }

                bytesToDecrypt[0 + i * 8] = (byte)(y >> 24);
                bytesToDecrypt[1 + i * 8] = (byte)(y >> 16);
                bytesToDecrypt[2 + i * 8] = (byte)(y >> 8);
                bytesToDecrypt[3 + i * 8] = (byte)y;
                bytesToDecrypt[4 + i * 8] = (byte)(z >> 24);
                bytesToDecrypt[5 + i * 8] = (byte)(z >> 16);
                bytesToDecrypt[6 + i * 8] = (byte)(z >> 8);
                bytesToDecrypt[7 + i * 8] = (byte)z;
            }
            return bytesToDecrypt;
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Builds the four-word key from the table. The BitConverter-order bytes of keyPart replace
        /// byte 2 of word 0 and byte 1 of word 2, while words 1 and 3 are used unchanged.
        /// BitConverter follows the machine's byte order for both splitting and rebuilding.
        /// </summary>
        private static uint[] GetFullPrivateKey(ushort keyPart)
        {
            var keyPartBytes = BitConverter.GetBytes(keyPart);
            var key0Bytes = BitConverter.GetBytes(PrivateKey[0]);
            var key2Bytes = BitConverter.GetBytes(PrivateKey[2]);
            key0Bytes[2] = keyPartBytes[0];
            key2Bytes[1] = keyPartBytes[1];
            return new[]
                       {
                           BitConverter.ToUInt32(key0Bytes, 0),
                           PrivateKey[1],
                           BitConverter.ToUInt32(key2Bytes, 0),
                           PrivateKey[3]
                       };
        }

        #endregion Private Methods
    }
}
