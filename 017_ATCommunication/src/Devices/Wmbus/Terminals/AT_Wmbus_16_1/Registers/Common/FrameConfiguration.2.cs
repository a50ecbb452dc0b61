/*
 * Specializes the generic frame configuration register to byte register numbers and adds one
 * reserved byte, NoRegisterValue, that each concrete subclass defines. That reserved byte is
 * accepted in any position alongside the provider's available numbers. Validation runs on the list
 * before encoding. Encoding and decoding are handed to FrameConfigurationHelper together with the
 * register's Length, which converts between the byte list and the raw register bytes.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Common
{
	/// <summary>
	/// 	Base object for frame configuration registers.
	/// </summary>
	public abstract class FrameConfiguration : FrameConfigurationT<byte>
	{
        #region protected internal constructor(s)

        internal FrameConfiguration(IValuesProvider<byte> availableValuesProvider): base(availableValuesProvider)
        {
        }

        #endregion

		/// <summary>
		/// Byte accepted in any slot in addition to the available register numbers; it is also
		/// passed to FrameConfigurationHelper.Encode along with Length.
		/// </summary>
		public abstract byte NoRegisterValue { get; }

	    public override bool IsReadOnly
		{
			get { return false; }
		}

        protected override void ValidateOnEncode(System.Collections.Generic.IList<byte> value)
        {
            // A list of exactly Length entries passes this check; Length + 1 entries throw before
            // any entry is inspected.
            if (value.Count > Length)
            {
                throw new ArgumentException("value is too long");
            }

            for (int i = 0; i < value.Count; i++)
            {
                byte number = value[i];
                // Example: with available numbers {3, 5} and NoRegisterValue 0, the list [3, 0, 5]
                // passes while [3, 4] throws on the 4.
                if ((number != NoRegisterValue) && !AvailableRegistersNumbers.Contains(number))
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

	    protected override bool IsValid(byte item)
	    {
            // Keeps the per-item rule in line with ValidateOnEncode above, so the reserved value
            // counts as valid wherever IsValid is used.
            return (item == NoRegisterValue) || AvailableRegistersNumbers.Contains(item);
	    }

	    protected override byte[] OnEncode(System.Collections.Generic.IList<byte> value)
	    {
            return FrameConfigurationHelper.Encode(value, Length, NoRegisterValue);
	    }

        protected override System.Collections.Generic.IList<byte> OnDecode(byte[] data)
        {
            return FrameConfigurationHelper.Decode(data, Length);
        }
	}
}
