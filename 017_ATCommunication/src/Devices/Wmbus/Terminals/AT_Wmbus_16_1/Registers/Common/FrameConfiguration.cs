/*
 * Base class for frame-configuration registers whose items are register numbers in bytes.
 * NoRegisterValue marks an empty slot and always passes validation. Encoding and decoding go
 * through FrameConfigurationHelper using the register's Length, so subclasses only supply Length,
 * Number and the marker.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Common
{
    public abstract class FrameConfiguration : FrameConfigurationT<byte>
    {
        /// <summary>
        /// The marker byte for an unused slot. CfgDiagnostic, for example, uses 0xff.
        /// </summary>
        public abstract byte NoRegisterValue { get; }

        internal FrameConfiguration(IValuesProvider<byte> availableValuesProvider)
            : base(availableValuesProvider)
        {
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Overrides the generic check so that the empty-slot marker is accepted even when the
        /// provider does not list it. At most Length items are allowed.
        /// </summary>
        protected override void ValidateOnEncode(IList<byte> value)
        {
            if (value.Count > Length)
            {
                throw new ArgumentException("value is too long");
            }

            foreach (byte registerNumber in value)
            {
                if (registerNumber != NoRegisterValue && !AvailableRegistersNumbers.Contains(registerNumber))
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        protected override bool IsValid(byte item)
        {
            return item == NoRegisterValue || AvailableRegistersNumbers.Contains(item);
        }

        protected override byte[] OnEncode(IList<byte> value)
        {
            return FrameConfigurationHelper.Encode(value, Length, NoRegisterValue);
        }

        protected override IList<byte> OnDecode(byte[] data)
        {
            return FrameConfigurationHelper.Decode(data, Length);
        }
    }
}
