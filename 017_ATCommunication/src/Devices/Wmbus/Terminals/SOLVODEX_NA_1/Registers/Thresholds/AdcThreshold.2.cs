/*
 * Read-only register 0x19 whose 24-bit field is split into three one-byte ADC thresholds; writing
 * is not supported.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{
    public class AdcThreshold : WmbusRegister<Data.AdcThreshold>
	{
		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
		}

		internal override DataFieldTypes Type
		{
			// The three bytes of the 24-bit field are read individually rather than as one number.
			get { return DataFieldTypes.DIF_24_BIT_INTEGER; }
		}

		public override byte Number
		{
			get { return 0x19; }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override bool CanBeSaved
		{
			get { return false; }
		}

		public override bool CanBeRead
		{
			get { return true; }
		}

		public override bool CanBeReset
		{
			get { return false; }
		}

		internal AdcThreshold() { }

        public override AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data.AdcThreshold OnDecode(Parameter parameter)
		{
			// Each data byte maps, in order, to one detector threshold; for example, bytes 0x10,
			// 0x20, 0x30 give Det1 0x10, Det2 0x20 and Det3 0x30.
			return new Data.AdcThreshold { Det1 = parameter.Data[0], Det2 = parameter.Data[1], Det3 = parameter.Data[2] };
		}

        protected override byte[] OnEncode(Data.AdcThreshold value)
		{
			throw new System.NotSupportedException();
		}
	}
}
