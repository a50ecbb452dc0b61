/*
 * A bootloader request that carries an image size and CRC as a fixed six-byte payload: a 4-byte
 * size, then a 2-byte CRC. Decoding and encoding use the same offsets and the same byte-order
 * flag. Conversion failures are stored in Exception rather than thrown.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Na1BootloaderCommands
{
    public class Na1VerifyImageCommand
        : CommandBase
    {
        public VerifyImage VerifyImage { get; private set; }

        public override CommandCodes Code => CommandCodes.Na1VerifyImage;

        public Na1VerifyImageCommand()
        { }

        public Na1VerifyImageCommand(byte[] encodedData) : base(encodedData)
        { }

        public Na1VerifyImageCommand(VerifyImage verifyImage)
        {
            VerifyImage = verifyImage;
            Encode();
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // Any length other than six is rejected up front, so the conversions below always have
            // exactly the bytes they read.
            if (encodedData.Length != 6)
            {
                throw new ArgumentException("Value cannot be different than 6.", nameof(encodedData));
            }

            try
            {
                VerifyImage = new VerifyImage(BitConverterExtension.ToUInt32(encodedData, 0, true), BitConverterExtension.ToUInt16(encodedData, 4, true));
            }
            catch (Exception exception)
            {
                // On failure both VerifyImage and EncodedData are cleared. Callers read Exception
                // to learn why.
                Exception = exception;
                EncodedData = null;
                VerifyImage = null;
            }
        }

        protected override byte[] OnEncode()
        {
            if (VerifyImage == null)
            {
                throw new InvalidOperationException("VerifyImage cannot be null");
            }

            try
            {
                // Fixed layout: bytes 0–3 hold the size and bytes 4–5 the CRC, the same offsets
                // OnDecode reads.
                var encodedData = new byte[6];
                BitConverterExtension.GetBytes(VerifyImage.Size, true, encodedData, 0);
                BitConverterExtension.GetBytes(VerifyImage.Crc, true, encodedData, 4);

                return encodedData;
            }
            catch (Exception exception)
            {
                Exception = exception;
                return null;
            }
        }
    }
}
