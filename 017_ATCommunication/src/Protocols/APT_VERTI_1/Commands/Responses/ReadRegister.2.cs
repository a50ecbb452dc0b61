/*
 * Carries the status and register values returned for a register read. A successful response
 * encodes as the status byte followed by the registers in the format written by
 * RegisterCoderWithLength. Any other status encodes as the status byte alone, and decoding such a
 * response leaves RegData untouched.
 */
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Registers;
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT Read register response
    /// </summary>
    public class ReadRegister : ResponseBase
    {
        #region ctor
        /// <summary>
        /// ctor
        /// </summary>
        public ReadRegister() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="regData"></param>
        public ReadRegister(StatusCodes statusCode, IEnumerable<IRegister> regData)
        {
            StatusCode = statusCode;
            // The registers are copied into a new array, so later changes to the caller's sequence
            // do not reach this response. A null sequence leaves RegData null until OnEncode.
            if (regData != null)
            {
                RegData = regData.ToArray();
            }
            else
            {
                RegData = null;
            }

            Encode();
        }
        #endregion

        #region ctor Decode
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public ReadRegister(byte[] encodedData) : base(encodedData) { }
        #endregion

        #region implementation
        public override CommandCodes Code => CommandCodes.ReadRegister;

        /// <summary>
        /// Data (only if error code == <see cref="StatusCodes.NoExceptionFound"/>)
        /// </summary>
        public IRegister[] RegData { get; private set; }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            if (encodedData.Length < 1) throw new ArgumentOutOfRangeException(nameof(encodedData));

            StatusCode = (StatusCodes)encodedData[0];
            // Only a success status is followed by register data. For other statuses RegData keeps
            // its current value, which is null for a freshly decoded response.
            if (StatusCode != StatusCodes.NoExceptionFound)
            {
                return;
            }

            var coder = new RegisterCoderWithLength(false);
            // The registers are decoded from offset 1 over the remaining Length - 1 bytes. A
            // success response of exactly one byte therefore passes zero bytes to the coder.
            coder.Decode(new RegistersCollection(), encodedData, 1, encodedData.Length - 1);
            RegData = coder.DecodedRegisters.ToArray();
        }

        protected override byte[] OnEncode()
        {
            if (StatusCode != StatusCodes.NoExceptionFound)
            {
                return base.OnEncode();
            }

            if (RegData == null)
            {
                // A null register list is replaced by an empty array, so the coder always receives
                // an array. The property itself is changed by this.
                RegData = new IRegister[] { };
            }

            var coder = new RegisterCoderWithLength(false);
            // The size is the coder's encoded length plus one byte for the status at index 0; the
            // registers are written from offset 1.
            var payload = new byte[coder.GetEncodedDataLength(RegData) + 1];
            payload[0] = (byte)StatusCode;
            coder.Encode(RegData, payload, 1);

            return payload;
        }
        #endregion
    }
}
