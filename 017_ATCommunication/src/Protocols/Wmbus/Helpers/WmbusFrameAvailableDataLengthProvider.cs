/*
 * Specializes the available-length calculation for a frame of at most 255 bytes. The frame has a
 * 10-byte header and a CI part sized by the application data header type. Under AES encryption it
 * adds 2 verification bytes and the remainder left after whole 16-byte encrypted blocks. The
 * static helpers work the other way: they round a payload up to 16-byte blocks to give block
 * counts and a total frame length, adding 2 CRC bytes after the header and after each block when
 * asked. FrameLength feeds the cached available length back into that formula.
 */
using AT.Communication.Exceptions;

namespace AT.Communication.Protocols.Wmbus.Helpers
{
    public class WmbusFrameAvailableDataLengthProvider : FrameAvailableDataLengthProvider
    {
        private readonly AppDataHeaderType _appDataHeader;
        private readonly bool _isAesEncrypted;
        private const byte DatagramLength = 255;
        private const byte EncryptionVerificationLength = 2;
        private const int BlockSize = 16;
        private const int HeaderLength = 10;
        private const int EncryptedBlockSize = 16;
        private const int BlockSizeWithoutCrc = 16;

        protected override int MaxDatagramLength
        {
            get { return DatagramLength; }
        }

        public WmbusFrameAvailableDataLengthProvider(int constantFrameDataLength, AppDataHeaderType type, bool isAesEncrypted)
            : base(constantFrameDataLength)
        {
            _appDataHeader = type;
            _isAesEncrypted = isAesEncrypted;
        }

        protected override int[] GetLayersLengths()
        {
            // CI is one byte plus the enum's numeric value of the header type, plus 2 when
            // encrypted; e.g. a header value of 4 gives 5, or 7 when encrypted.
            var CI = 1 + (int)_appDataHeader + (_isAesEncrypted ? EncryptionVerificationLength : 0);
            var encrVerificationLength = 0;
            var unprocessedBlockLength = 0;
            if (_isAesEncrypted)
            {
                encrVerificationLength = EncryptionVerificationLength;
                // Example with CI 7: 255 - 10 - 7 = 238 bytes; 14 whole blocks of 16 take 224, so
                // 14 bytes are counted as unusable.
                var lastLength = MaxDatagramLength - HeaderLength - CI;
                var processedBlockLength = lastLength / EncryptedBlockSize * EncryptedBlockSize;
                unprocessedBlockLength = lastLength - processedBlockLength;
            }
            return new[]{
                HeaderLength, 
                CI,
                encrVerificationLength,
                unprocessedBlockLength
            };

        }

        /// <summary>
        /// Throws AtException with FrameIsTooLong only when dataLength exceeds AvailableDataLength;
        /// an equal length is accepted.
        /// </summary>
        internal void ThrowIfIsTooLong(int dataLength)
        {
            if (dataLength > AvailableDataLength)
                throw new AtException(AtErrorCodes.FrameIsTooLong);
        }

        /// <summary>
        /// For encrypted data the size first gains 2 verification bytes and is rounded up to a
        /// multiple of 16 before 16-byte blocks are counted; e.g. 30 bytes become 32, which gives 2
        /// blocks.
        /// </summary>
        internal static int GetBlocksCount(AppDataHeaderType appDataHeader, bool encrypted, int dataSize)
        {

            if (encrypted)
                dataSize = GetEncryptedDataLenght(dataSize, EncryptedBlockSize, EncryptionVerificationLength);
            return GetBlocksCount(dataSize, BlockSize);
        }


        /// <summary>
        /// Example: header value 4 (a 5-byte CI part), 20 plain bytes, with CRC: 25 bytes need 2
        /// blocks, so the frame is 10 + 2 + (16 + 2) * 2 = 48.
        /// </summary>
        internal static int GetWmbusFrameLenght(AppDataHeaderType appDataHeader, bool encrypted, int dataSize,
            bool withCrc)
        {
            var crc = withCrc ? 2 : 0;
            var appDataHeaderSize = 1 + (int)appDataHeader;
            var blocksCount = GetBlocksCount(appDataHeaderSize + (encrypted ? GetEncryptedDataLenght(dataSize, EncryptedBlockSize, EncryptionVerificationLength) : dataSize), BlockSize);
            return HeaderLength + crc + (BlockSizeWithoutCrc + crc) * blocksCount;
        }

        internal static int GetEncryptedDataLenght(int dataSize, int blockLenght, int verificationData)
        {
            return GetBlocksCount(dataSize + verificationData, blockLenght) * blockLenght;
        }


        /// <summary>
        /// Ceiling division; e.g. 33 bytes in 16-byte blocks gives 2 + 1 = 3, and 0 bytes gives 0.
        /// </summary>
        private static int GetBlocksCount(int dataLenght, int blockLenght)
        {
            return dataLenght / blockLenght + ((dataLenght % blockLenght > 0) ? 1 : 0);
        }

        /// <summary>
        /// Frame length, CRCs included, of a frame whose payload fills AvailableDataLength.
        /// </summary>
        public int FrameLength
        {
            get
            {
                return GetWmbusFrameLenght(_appDataHeader, _isAesEncrypted, AvailableDataLength, true);
            }
        }
    }


}
