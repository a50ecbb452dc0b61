/*
 * Converts the one-byte register 0x0C into a decimal threshold by multiplying the raw byte by the
 * first byte of ThresholdStop's data. Because of that, decoding, encoding and every bound need
 * ThresholdStop to have data first, and IsDependentOn declares this dependency. A decode attempted
 * too early subscribes to ThresholdStop's PropertyChanged, so the stored bytes are decoded again
 * once ThresholdStop changes.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class DefLeakage
		: Register<decimal>
    {
		protected readonly ThresholdStop ThresholdStop;

		public virtual decimal DefaultValue
		{
			get
			{
				if (ThresholdStop.Data == null)
					throw new Exception(string.Format("Data from register {0} is required", ThresholdStop.GetType().Name));

				return CalculateValue(DefaultRegisterValue);
			}
		}
		public virtual decimal MaxValue
		{
			get
			{
				if (ThresholdStop.Data == null)
					throw new Exception(string.Format("Data from register {0} is required", ThresholdStop.GetType().Name));

				return CalculateValue(255);
			}
		}
		public decimal MinValue
		{
			get
			{
				if (ThresholdStop.Data == null)
					throw new Exception(string.Format("Data from register {0} is required", ThresholdStop.GetType().Name));

				return CalculateValue(0);
			}
		}

		/// <summary>
		/// Example with ThresholdStop's first byte at 4: the default raw value 0x11 (17) gives 68,
		/// and the maximum 255 gives 1020.
		/// </summary>
		private decimal CalculateValue(byte registerBase)
		{
			return registerBase * ThresholdStop.Data[0];
		}

		public override IRegister[] IsDependentOn { get { return new IRegister[] { ThresholdStop }; } }

		public DefLeakage(ThresholdStop thresholdStop)
		{
			if (thresholdStop == null)
				throw new ArgumentNullException("thresholdStop");

			this.ThresholdStop = thresholdStop;
		}

		public override byte Length { get { return 1; } set { } }
		public override byte Number { get { return 0x0C; } }
		public override bool IsReadOnly { get { return false; } }

		private void ThresholdStopPropertyChangedDecode(object s, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Re-decodes only once this register has been read, so that Data holds bytes to
			// decode.
			if (IsRead)
				Decode(Data);
		}

		protected override decimal OnDecode(byte[] data)
		{
			if (ThresholdStop.Data == null)
			{
				// Removing the handler before adding it keeps exactly one subscription, even when
				// decoding fails repeatedly.
				ThresholdStop.PropertyChanged -= ThresholdStopPropertyChangedDecode;
				ThresholdStop.PropertyChanged += ThresholdStopPropertyChangedDecode;

				throw new Exception(string.Format("Data from register {0} is required", ThresholdStop.GetType().Name));
			}

			return CalculateValue(data[0]);
		}

		protected override byte[] OnEncode(decimal value)
		{
			if (ThresholdStop.Data == null)
				throw new Exception(string.Format("Data from register {0} is required", ThresholdStop.GetType().Name));

			if (value < MinValue || value > MaxValue)
				throw new Exception(string.Format("value out of range <{0}, {1}>", MinValue, MaxValue));

			byte registerValue = DefLeakage.DefaultRegisterValue;
			var tmp = ThresholdStop.Data[0];
			// With a zero multiplier, MinValue and MaxValue are both 0 and the division cannot be
			// inverted, so the default raw value is written instead.
			if (tmp != 0)
			{
				// The byte cast truncates the quotient: with a multiplier of 4, a value of 70
				// encodes as 17 and reads back as 68.
				registerValue = (byte)(value / tmp);
			}
			return new byte[] { registerValue };
		}

		private const byte DefaultRegisterValue = 0x11;
	}
}
