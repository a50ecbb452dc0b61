/*
 * Wraps a 16-bit value for Register.PeriodSynchronous and converts it to and from two bytes,
 * passing the same true flag to ToUInt16 and GetBytes so both directions agree.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class PeriodSynchronous : IRegister
    {
        int IRegister.DataLength => 2;

        Register IRegister.Register => Register.PeriodSynchronous;

        public ushort Value { get; }

        public PeriodSynchronous(ushort value)
        {
            Value = value;
        }

        public static PeriodSynchronous Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // Two bytes from index must fit; an array of length 2 accepts only index 0.
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException(nameof(index));

            return new PeriodSynchronous(encodedData.ToUInt16(index, true));
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 2)
                throw new ArgumentException(nameof(index));

            // Fills the two bytes at index and index + 1 that the check above reserved.
            Value.GetBytes(true, destination, index);
        }
    }
}
