/*
 * Encrypt and Decrypt wrap an application payload for the OMS data classes. Encrypt puts two 0x2F
 * bytes in front of the payload, pads it with 0x2F and has a CryptoEngineBase encrypt the block.
 * Decrypt decrypts whole blocks, checks that the two 0x2F bytes are there and removes them. Bytes
 * before startIndex pass through unchanged, and bytes after the encrypted region are copied across
 * as plain text. The long-header and short-header classes get the init vector from one of the
 * CreateEncryptionInitVector overloads, then call Encrypt or Decrypt with that vector and the key.
 */
using System;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
    public static class Crypto
    {
        public static byte[] Encrypt(EncryptionModes encryptionMode, byte[] data, int startIndex, int size, CryptoEngineBase cryptoEngine, byte[] aesInitVector, byte[] aesKey)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (cryptoEngine == null)
                throw new ArgumentNullException("cryptoEngine");
            if (aesInitVector == null)
                throw new ArgumentNullException("aesInitVector");
            if (aesKey == null)
                throw new ArgumentNullException("aesKey");
            if (startIndex < 0)
                throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            if (size < 0)
                throw new ArgumentOutOfRangeException("size", "count can't be less than zero");

            // m counts the bytes from startIndex to the end of data.
            int m = data.Length - startIndex;
            int dataEndIndex;
            int endIndex;
            // Here the whole payload plus the two marker bytes is encrypted, and size becomes the
            // smallest multiple of 16 that holds m + 2 bytes. For example, m = 14 gives 16, m = 15
            // gives 16, which is less than 17, so 32, and m = 16 gives 32.
            if (size == 0 || size >= (m + 2))
            {
                size = m + (16 - m % 16);
                if (size < m + 2)
                    size += 16;
                dataEndIndex = m;
                endIndex = startIndex + size;
            }
            else
            {
                // Only size − 2 payload bytes go into the encrypted block, and the rest stay
                // plain. The output grows by just the two marker bytes: startIndex 13, m = 40 and
                // size 32 encrypt 30 payload bytes and return 55 bytes, the last 10 of them
                // unencrypted.
                dataEndIndex = size - 2;
                endIndex = startIndex + m + 2;
            }

            byte[] tmpDat = new byte[size];
            // Decrypt checks for these two leading bytes before it accepts the key.
            tmpDat[0] = 0x2F;
            tmpDat[1] = 0x2F;
            Array.Copy(data, startIndex, tmpDat, 2, dataEndIndex);

            // Filler up to the end of the block: with m = 20 and size 32, indexes 22 to 31 become
            // 0x2F.
            for (int i = dataEndIndex + 2; i < tmpDat.Length; i++)
                tmpDat[i] = 0x2F;


            tmpDat = cryptoEngine.Encrypt(tmpDat, aesKey, aesInitVector);

            byte[] dat = new byte[endIndex];
            Array.Copy(data, 0, dat, 0, startIndex);
            Array.Copy(tmpDat, 0, dat, startIndex, tmpDat.Length);

            // This is true when the encrypted block ends before endIndex, as in the partial case.
            // The payload tail that was not copied then follows it unencrypted.
            if ((startIndex + tmpDat.Length) < endIndex)
            {
                Array.Copy(data, (startIndex + dataEndIndex), dat, (startIndex + tmpDat.Length), (m - dataEndIndex));
            }

            return dat;
        }

        public static byte[] Decrypt(EncryptionModes encryptionType, byte[] data, int startIndex, int numberOfBlocks, int blockSize, CryptoEngineBase cryptoEngine, byte[] aesInitVector, byte[] aesKey)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (cryptoEngine == null)
                throw new ArgumentNullException("cryptoEngine");
            if (aesInitVector == null)
                throw new ArgumentNullException("aesInitVector");
            if (aesKey == null)
                throw new ArgumentNullException("aesKey");
            if (startIndex < 0)
                throw new ArgumentOutOfRangeException("startIndex", "startIndex can't be less than zero");
            if (numberOfBlocks < 0)
                throw new ArgumentOutOfRangeException("numberOfBlocks", "count can't be less than zero");
            if (blockSize < 1)
                throw new ArgumentOutOfRangeException("blockSize", "count can't be less than one");

            // With zero blocks the same array comes back, and no marker bytes are removed.
            if (numberOfBlocks == 0)
                return data;

            int m = data.Length - startIndex;
            if ((numberOfBlocks * blockSize) > m)
                throw new ArgumentException("array was not long enough", "data");

            byte[] tmp = ArrayExtension.GetSubArray(data, startIndex, numberOfBlocks * blockSize);
            tmp = cryptoEngine.Decrypt(tmp, aesKey, aesInitVector);
            // A wrong key gives random leading bytes, so a missing 0x2F pair is reported as
            // InvalidEncryptionKey.
            if (tmp[0] != 0x2F || tmp[1] != 0x2F)
                throw new AtException(AtErrorCodes.InvalidEncryptionKey);

            // The result drops the marker pair. For example, 53 bytes with startIndex 13 and two
            // 16-byte blocks give 51 bytes: 13 header bytes, 30 decrypted bytes with their 0x2F
            // padding, and the 8-byte tail moved from index 45 to 43.
            byte[] dat = new byte[data.Length - 2];
            Array.Copy(data, dat, startIndex);

            Array.Copy(tmp, 2, dat, startIndex, (numberOfBlocks * blockSize - 2));
            Array.Copy(data, startIndex + numberOfBlocks * blockSize, dat, startIndex + numberOfBlocks * blockSize - 2, m - numberOfBlocks * blockSize);

            return dat;
        }


        /// <summary>
        /// DesCbc and AesCbcIv get 16 zero bytes, AesCbcVZmienny gets a vector built from header
        /// fields, and any other mode gets null.
        /// </summary>
        public static byte[] CreateEncryptionInitVector(LongHeader header)
        {
            switch (header.Configuration.EncryptionMode)
            {
                case EncryptionModes.DesCbc:
                case EncryptionModes.AesCbcIv:
                    return new byte[16];
                case EncryptionModes.AesCbcVZmienny:
                    // Layout: two manufacturer bytes, four identification bytes, Sw, meter type,
                    // then the access number repeated in bytes 8 to 15. An access number of 0x5A
                    // fills all eight with 0x5A.
                    byte[] encryptionInitVector = new byte[16];
                    byte[] manufacturers = MField.GetBytes(header.Manufacturer);
                    encryptionInitVector[0] = manufacturers[0];
                    encryptionInitVector[1] = manufacturers[1];
                    encryptionInitVector[2] = header.IdentyficationNumber[0];
                    encryptionInitVector[3] = header.IdentyficationNumber[1];
                    encryptionInitVector[4] = header.IdentyficationNumber[2];
                    encryptionInitVector[5] = header.IdentyficationNumber[3];
                    encryptionInitVector[6] = header.Sw;
                    encryptionInitVector[7] = (byte)header.MeterType;
                    for (int i = 8; i < 16; i++)
                        encryptionInitVector[i] = header.AccessNumber;
                    return encryptionInitVector;
                default:
                    return null;
            }


        }

        /// <summary>
        /// The mode switch matches the long-header overload, but the address fields come from the
        /// data link layer header, which AesCbcVZmienny mode dereferences.
        /// </summary>
        public static byte[] CreateEncryptionInitVector(ShortHeader header, Header dataLinkLayerHeader)
        {
            switch (header.Configuration.EncryptionMode)
            {
                case EncryptionModes.DesCbc:
                case EncryptionModes.AesCbcIv:
                    return new byte[16];
                case EncryptionModes.AesCbcVZmienny:
                    byte[] encryptionInitVector = new byte[16];
                    byte[] manufacturers = MField.GetBytes(dataLinkLayerHeader.MField);

                    // Unlike the long-header vector, byte 7 is Hw rather than a meter type, and
                    // bytes 8 to 15 repeat the short header's access number.
                    encryptionInitVector[0] = manufacturers[0];
                    encryptionInitVector[1] = manufacturers[1];
                    encryptionInitVector[2] = dataLinkLayerHeader.AField[0];
                    encryptionInitVector[3] = dataLinkLayerHeader.AField[1];
                    encryptionInitVector[4] = dataLinkLayerHeader.AField[2];
                    encryptionInitVector[5] = dataLinkLayerHeader.AField[3];
                    encryptionInitVector[6] = dataLinkLayerHeader.Sw;
                    encryptionInitVector[7] = dataLinkLayerHeader.Hw;
                    for (int i = 8; i < 16; i++)
                        encryptionInitVector[i] = header.AccessNumber;
                    return encryptionInitVector;
                default:
                    return null;
            }
        }
    }
}
