/*
 * Wraps a 32-bit number and converts it to and from four bytes with the Apt conversion helpers.
 * Both directions pass true, so Decode reads back what Encode writes; IRegister reports
 * Register.PcbIdentificationNumber and a length of 4.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class PcbIdentificationNumber : IRegister
    {
        int IRegister.DataLength => 4;

        Register IRegister.Register => Register.PcbIdentificationNumber;

        public uint Value { get; }

        public PcbIdentificationNumber(uint value)
        {
            Value = value;
        }

        public static PcbIdentificationNumber Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // Four bytes from index must fit, so Length - 4 is the last start accepted.
            if (index < 0 || encodedData.Length < index + 4)
                throw new ArgumentException(nameof(index));

            return new PcbIdentificationNumber(encodedData.ToUInt32(index, true));
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 4)
                throw new ArgumentException(nameof(index));

            Value.GetBytes(true, destination, index);
        }
    }
}
