/*
 * Carries a request that clears one register selectively: the payload is the register code byte
 * followed by the mask bytes. The mask constructor calls Encode at once, and the byte-array
 * constructor calls Decode at once, so Mask is set after either of them. The parameterless
 * constructor leaves Mask unset.
 */
using System;

using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using Apt.Utils.Conversion;



namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class ClearRegisterWithMask : CommandsData.CommandDataRequest<byte>
    {

        #region Constructors

        /// <summary>Class constructor.</summary>
        public ClearRegisterWithMask()
        {
        }



        /// <summary>Class constructor.</summary>
        /// <param name="mask">Mask.</param>
        public ClearRegisterWithMask(ClearRegisterMask mask)
        {
            Mask = mask;
            Encode();
        }



        /// <summary>Class constructor.</summary>
        /// <param name="encodedData">Encoded data.</param>
        public ClearRegisterWithMask(byte[] encodedData)
        {
            Decode(encodedData);
        }

        #endregion
        #region Properties

        /// <summary>Gets code of the command.</summary>
        public override byte Code { get { return CommandCodes.ClearRegisterWithMask; } }

        /// <summary>Gets mask.</summary>
        public ClearRegisterMask Mask { get; private set; }

        #endregion
        #region Protected methods

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            if (encodedData.Length == 0) throw new ArgumentOutOfRangeException(nameof(encodedData));

            // Byte 0 is the register code and the rest is the mask. For example, [0x05, 0xFF,
            // 0x0F] gives code 0x05 and mask {0xFF, 0x0F}, and a one-byte payload gives an empty
            // mask.
            Mask = new ClearRegisterMask(encodedData[0], encodedData.GetSubArray(1, encodedData.Length - 1));
        }



        protected override byte[] OnEncode()
        {
            // Encoding an instance built with the parameterless constructor, before any decode,
            // fails here.
            if (Mask == null) throw new InvalidOperationException("No mask.");

            // The layout mirrors OnDecode: one code byte, then the mask copied from offset 1.
            var buffer = new byte[1 + Mask.Mask.Length];
            buffer[0] = Mask.RegisterCode;
            Array.Copy(Mask.Mask, 0, buffer, 1, Mask.Mask.Length);

            return buffer;
        }

        #endregion
    }
}
