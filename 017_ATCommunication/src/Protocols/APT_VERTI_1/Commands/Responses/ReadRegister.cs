/*
 * The reply to a register read. Byte 0 is the status, and on success the remaining bytes are a
 * sequence of registers processed by RegisterCoderWithLength. Non-success replies are just the
 * status byte, and decoding stops after reading it.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using Apt.Utils;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class ReadRegister
        : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.ReadRegister;

        public IRegister[] RegData { get; private set; }

        public ReadRegister()
        { }

        public ReadRegister(StatusCodes statusCode, IEnumerable<IRegister> regData)
        {
            StatusCode = statusCode;
            // The registers are copied to an array, so later changes to the caller's sequence do
            // not affect this reply.
            RegData = regData != null
                          ? regData.ToArray()
                          : null;
            // Encode is called here instead of through the base status constructor, so RegData is
            // already set when the payload is built.
            Encode();
        }

        public ReadRegister(byte[] encodedData)
            : base(encodedData)
        { }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new System.ArgumentNullException(nameof(encodedData));
            }

            if (encodedData.Length < 1)
            {
                throw new System.ArgumentOutOfRangeException(nameof(encodedData));
            }

            StatusCode = (StatusCodes)encodedData[0];
            if (StatusCode != StatusCodes.Success)
            {
                // Error replies have no register data, so RegData keeps its previous value, which
                // is null on a fresh instance.
                return;
            }

            var coder = new RegisterCoderWithLength(false);
            // The register area starts at offset 1 and spans every remaining byte. Each decode
            // gets a new RegistersCollection.
            coder.Decode(new Devices.Wmbus.Converters.APT_VERTI_1.RegistersCollection(), encodedData, 1, encodedData.Length - 1);

            RegData = coder.DecodedRegisters.ToArray();
        }

        protected override byte[] OnEncode()
        {
            if (StatusCode != StatusCodes.Success)
            {
                return base.OnEncode();
            }

            if (RegData == null)
            {
                // A null list is replaced by an empty one. A success reply with no registers still
                // encodes, and RegData is non-null afterwards.
                RegData = new IRegister[0];
            }

            var coder = new RegisterCoderWithLength(false);

            // One extra byte is added for the status; if the coder reports 5 bytes, the buffer is
            // 6.
            var encodedData = new byte[coder.GetEncodedDataLength(RegData) + 1];
            encodedData[0] = (byte)StatusCode;

            coder.Encode(RegData, encodedData, 1);

            return encodedData;
        }
    }
}
