/*
 * Request naming the registers to read, each as one payload byte, so the payload length equals the
 * number of registers.
 */
using System;
using AT.Communication.Devices.Tcp.APT_VERTI_2;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Commands
{
    public class ReadRegisters : CommandDataRequest<CommandCodes>
    {
        #region Properties

        public RegisterCodes[] RegistersToRead { get; private set; }

        public override CommandCodes Code { get { return CommandCodes.ReadRegisters; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves RegistersToRead null and does not encode.
        /// </summary>
        public ReadRegisters()
        {
        }

        public ReadRegisters(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public ReadRegisters(RegisterCodes[] registersToRead)
        {
            RegistersToRead = registersToRead;
            Encode();
        }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");

            // Any length is accepted: [3, 9] yields codes 3 and 9, and an empty payload yields an
            // empty array.
            RegisterCodes[] result = new RegisterCodes[encodedData.Length];
            for (int i = 0; i < result.Length; i++) result[i] = (RegisterCodes)encodedData[i];

            RegistersToRead = result;
        }

        protected override byte[] OnEncode()
        {
            // A null list encodes as an empty payload, which decodes back as an empty array rather
            // than null.
            if (RegistersToRead == null) return ArrayExtension.Empty;

            byte[] result = new byte[RegistersToRead.Length];
            for (int i = 0; i < result.Length; i++) result[i] = (byte)RegistersToRead[i];

            return result;
        }
    }
}
