using System;

using Apt.Utils.Conversion;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// RemainedWorkingDays - displays remaining algorithmic battery lifetime.This register displays remaining
    /// battery lifetime expresssed in days assuming plastic' ambient temperature = 20o' C. For contact points temperature = 75o' C this
    /// expectancy can be up to 4 times lower. Primary data for this calculation is based on a configured tariff.
    /// As the tariff changes remaining battery lifetime changes as well.
    /// </summary>
    public class RemainedWorkingDays : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // Four bytes hold an unsigned count of remaining days.
            get { return 4; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.RemainedWorkingDays; }
        }
        /// <summary>
        /// remaining battery lifetime
        /// </summary>
        public uint Value { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value">remaining battery lifetime</param>
        public RemainedWorkingDays(uint value)
        {
            this.Value = value;
        }
        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static RemainedWorkingDays Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The throwaway instance only supplies DataLength (4). Index plus four must fit, and a
            // negative index is rejected.
            if (index < 0 || encodedData.Length < index + ((IRegister)(new RemainedWorkingDays(0))).DataLength)
                throw new ArgumentException(nameof(index));

            // The flag passed here must match the one Encode passes to GetBytes, so both
            // directions use the same byte order. Changing one side alone corrupts every value.
            return new RemainedWorkingDays(encodedData.ToUInt32(index, true));
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));
            // This uses the same byte-order flag as Decode, so a written value reads back
            // unchanged.
            this.Value.GetBytes(true, destination, index);
        }
    }
}
