/*
 * Holds a list of register numbers as bytes. Each entry must be NoRegisterValue or one of the
 * numbers the provider offers, and the byte layout is left to FrameConfigurationHelper together
 * with this register's Length.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases
{
    using System.Collections.Generic;
    using System.Linq;

    using AT.Communication.Devices.Wmbus.Terminals.Models;

    public abstract class FrameConfiguration : FrameConfigurationT<byte>
    {
        internal FrameConfiguration(IValuesProvider<byte> availableValuesProvider) : base(availableValuesProvider)
        {
        }

        public ICollection<byte> AvailableRegistersNumbers => this.AvailableValuesProvider.Values;

        public override bool IsReadOnly => false;

        public abstract byte NoRegisterValue { get; }

        /// <summary>
        /// Widens the base check so NoRegisterValue passes even when the provider does not list it.
        /// </summary>
        protected override bool IsItemValid(byte item)
        {
            return item == this.NoRegisterValue || AvailableRegistersNumbers.Contains(item);
        }

        protected override byte[] OnEncode(IList<byte> value)
        {
            return FrameConfigurationHelper.Encode(value, this.Length, this.NoRegisterValue);
        }

        /// <summary>
        /// The decoder is given no NoRegisterValue, so this method does not treat that value
        /// specially.
        /// </summary>
        protected override IList<byte> OnDecode(byte[] data)
        {
            return FrameConfigurationHelper.Decode(data, this.Length);
        }
    }
}
