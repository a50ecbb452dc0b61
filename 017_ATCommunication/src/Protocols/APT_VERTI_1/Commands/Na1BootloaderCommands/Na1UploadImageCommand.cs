/*
 * A bootloader request that carries one piece of image data: a 4-byte position, a 2-byte length,
 * then the data bytes. Decoding splits the payload at those offsets and encoding rebuilds the same
 * layout. Conversion failures go to Exception instead of being thrown. On decode this leaves
 * LoadImage null, and on encode it makes the result null.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Na1BootloaderCommands
{
    public class Na1UploadImageCommand
        : CommandBase
    {
        public LoadImage LoadImage { get; private set; }

        public override CommandCodes Code => CommandCodes.Na1UploadImage;

        public Na1UploadImageCommand()
        { }

        public Na1UploadImageCommand(byte[] encodedData) : base(encodedData)
        { }

        public Na1UploadImageCommand(LoadImage loadImage)
        {
            LoadImage = loadImage;
            Encode();
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // At least seven bytes are needed: the six header bytes plus one byte of data.
            if (encodedData.Length < 7)
            {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(encodedData));
            }

            try
            {
                // Length − 4 − 2 is the number of bytes after the six-byte header, taken from
                // offset 6. A 70-byte payload gives 64 data bytes.
                LoadImage = new LoadImage(BitConverterExtension.ToUInt32(encodedData, 0, true),
                                          BitConverterExtension.ToUInt16(encodedData, 4, true),
                                          encodedData.GetSubArray(6, encodedData.Length - 4 - 2));
            }
            catch (Exception exception)
            {
                // The error is kept in Exception, and the command is left with neither LoadImage
                // nor EncodedData.
                Exception = exception;
                EncodedData = null;
                LoadImage = null;
            }
        }

        protected override byte[] OnEncode()
        {
            if (LoadImage == null)
            {
                throw new InvalidOperationException("LoadImage is null");
            }

            if (LoadImage.Data == null)
            {
                throw new InvalidOperationException("Data is null");
            }

            try
            {
                // The buffer is the header plus the data, so 64 data bytes give a 70-byte payload,
                // the same layout OnDecode reads.
                var loadImageData = new byte[6 + LoadImage.Data.Length];
                BitConverterExtension.GetBytes(LoadImage.Position, true, loadImageData, 0);
                BitConverterExtension.GetBytes(LoadImage.Length, true, loadImageData, 4);
                // The data is copied, so later changes to LoadImage.Data do not alter the returned
                // payload.
                Array.Copy(LoadImage.Data, 0, loadImageData, 6, LoadImage.Data.Length);
                return loadImageData;
            }
            catch (Exception exception)
            {
                Exception = exception;
                return null;
            }
        }
    }
}
