/*
 * A reply that reports bootloader programming progress for one device. A successful reply holds
 * the status, a BCD serial number, the current block, the block count, a signed RSSI and an
 * optional trailing 16-bit value. Any other status is sent as the status byte alone. Decoding
 * accepts 10 to 12 bytes and records conversion failures in Exception instead of throwing, leaving
 * Progress null.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class Na1ProgrammingProgress
        : ResponseBase
    {
        public ProgrammingProgress Progress { get; private set; }

        public override CommandCodes Code => CommandCodes.Na1ProgrammingProgress;

        public Na1ProgrammingProgress()
            : base()
        { }

        public Na1ProgrammingProgress(byte[] encodedData)
            : base(encodedData)
        { }

        public Na1ProgrammingProgress(StatusCodes statusCode, ProgrammingProgress progress)
            : base(statusCode)
        {
            // The base constructor has already encoded while Progress was unset. Encode runs again
            // here so the progress fields are included.
            Progress = progress;
            Encode();
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // Ten bytes cover the required fields through RSSI, and twelve add the trailing 16-bit
            // value. An 11-byte payload also passes this check and is read as if the trailing
            // value were absent.
            if (encodedData.Length < 10 || encodedData.Length > 12)
            {
                throw new ArgumentException("Value cannot be different than <10,12>", nameof(encodedData));
            }

            try
            {
                StatusCode = (StatusCodes)encodedData[0];
                // The serial sits in bytes 1–4 as BCD. Block and block count follow as two 16-bit
                // values at offsets 5 and 7.
                var deviceSn = Bcd.ToUInt32(encodedData, 1, 4, true);
                var block = BitConverterExtension.ToUInt16(encodedData, 5, true);
                var blocks = BitConverterExtension.ToUInt16(encodedData, 7, true);
                // The byte is reinterpreted as signed, so 0xB0 becomes −80.
                var rssiRaw = (sbyte)encodedData[9];
                // Int16.MinValue marks a payload that had no trailing value, since only a 12-byte
                // payload carries one.
                var timeToEnd = encodedData.Length == 12 ? BitConverterExtension.ToInt16(encodedData, 10, true) : Int16.MinValue;

                var rssi = ((decimal)rssiRaw).Round(2);

                Progress = new ProgrammingProgress(deviceSn, block, blocks, (sbyte)rssi, timeToEnd);
            }
            catch (Exception ex)
            {
                // Errors are kept rather than thrown, so callers check Exception and a null
                // Progress after decoding.
                Exception = ex;
                EncodedData = null;
                Progress = null;
            }
        }

        protected override byte[] OnEncode()
        {
            // An error reply carries no progress, so only the status byte is sent.
            if (StatusCode != StatusCodes.Success)
            {
                return base.OnEncode();
            }

            if (Progress == null)
            {
                throw new InvalidOperationException("Progress cannot be null");
            }

            try
            {
                // The encoded block holds status, serial, block, block count, RSSI and time to end
                // (1 + 4 + 2 + 2 + 1 + 2 = 12 bytes).
                var encodedData = new byte[12];
                encodedData[0] = (byte)StatusCode;
                // Packs the serial as four BCD bytes at offsets 1–4, the inverse of the
                // Bcd.ToUInt32 call in OnDecode.
                Bcd.GetBytes(Progress.DeviceSn, true, encodedData, 1, 4);
                BitConverterExtension.GetBytes(Progress.Block, true, encodedData, 5);
                BitConverterExtension.GetBytes(Progress.Blocks, true, encodedData, 7);
                encodedData[9] = (byte)Progress.Rssi;
                // Bytes 10–11 are filled from Progress.Afc.
                BitConverterExtension.GetBytes(Progress.Afc, true, encodedData, 10);

                return encodedData;
            }
            catch (Exception ex)
            {
                Exception = ex;
                return null;
            }
        }
    }
}
