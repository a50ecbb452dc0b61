/*
 * Converts a writable 16-bit max-flow register to and from a flow threshold plus a counter. The
 * threshold byte is scaled by the current watermeter settings. The low-order scale is 3600 divided
 * by the averaging duration, times the pulse weight, for each unit of the byte. Because that scale
 * depends on WatermeterValue, MinThreshold and MaxThreshold change whenever the watermeter
 * settings change. The register declares both the watermeter and the model register as
 * dependencies. The counter byte passes through unchanged, limited to 1 to 255.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using Apt.Utils;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{

    public class MaxFlowThreshold : WmbusRegisterWatermeterDependent<Data.MaxFlowThreshold>
    {
        #region Properties

        /// <summary>
        /// Cast from the second entry of Notifiers. An entry of any other type throws
        /// InvalidCastException.
        /// </summary>
        protected WatermeterModel WatermeterModelRegister
        {
            get { return (WatermeterModel)Notifiers[1]; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Lists both registers whose values feed the threshold scaling.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { WatermeterRegister, WatermeterModelRegister }; }
        }


        #endregion

        #region Constructors

        internal MaxFlowThreshold(Watermeter watermeter, WatermeterModel watermeterModel)
            : base(watermeter, watermeterModel)
        {
        }

        #endregion

        #region Thresholds

        /// <summary>
        /// The threshold limits are the flows that the byte values 255 and 1 stand for under the
        /// current settings, so they are not fixed numbers.
        /// </summary>
        public decimal MaxThreshold
        {
            get { return CalculateThreshold(0xFF); }
        }

        public decimal MinThreshold
        {
            get { return CalculateThreshold(0x01); }
        }
        #endregion

        #region Counters

        public decimal MaxCounter
        {
            get { return 255M; }
        }

        public decimal MinCounter
        {
            get { return 1M; }
        }
        #endregion


        #region Calculations

        /// <summary>
        /// Divides the threshold by the flow of one byte step and truncates. For example, with an
        /// averaging duration of 60 and a pulse weight of 10, each step is 60 * 10 = 600, so 3000
        /// gives 5 and 3100 also gives 5. An averaging duration of zero would throw on the
        /// division.
        /// </summary>
        public byte CalculateRegisterByteFromThreshold(decimal threshold)
        {
            var counter = 3600M / WatermeterValue.AveragingDurationValue;
            return (byte)(threshold / (counter * WatermeterValue.PulseWeight));
        }

        /// <summary>
        /// Same scaling in the other direction. In the example above, byte 5 gives 5 * 600 = 3000,
        /// then rounds the result with the watermeter's rounding.
        /// </summary>
        public decimal CalculateThreshold(byte registerByte)
        {
            var counter = 3600M / WatermeterValue.AveragingDurationValue;
            var value = counter * WatermeterValue.PulseWeight * registerByte;
            value = WatermeterValue.Round(value);
            return value;
        }


        #endregion

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        public override byte Number
        {
            get { return 0x55; }
        }

        public override bool CanBeSaved
        {
            get { return true; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        /// <summary>
        /// Byte 0 is the scaled threshold and byte 1 is the raw counter.
        /// </summary>
        public override Data.MaxFlowThreshold OnDecode(Parameter parameter)
        {
            var data = parameter.Data;

            var threshold = CalculateThreshold(data[0]);
            var counter = data[1];

            return new Data.MaxFlowThreshold() { Threshold = threshold, Counter = counter };
        }

        /// <summary>
        /// The threshold byte comes first and the counter second, matching the order OnDecode reads
        /// them in.
        /// </summary>
        protected override byte[] OnEncode(Data.MaxFlowThreshold value)
        {
            var encode = BitConverterExtension.ToInt16((new[] { CalculateRegisterByteFromThreshold(value.Threshold), value.Counter }), 0, true);

            Parameter.Encode(encode);
            return Parameter.Data;
        }

        /// <summary>
        /// Both limits are checked against the live threshold range, so a value valid under one
        /// watermeter setting can fail under another.
        /// </summary>
        protected override void ValidateOnEncode(Data.MaxFlowThreshold value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinThreshold, MaxThreshold, value.Threshold);
            ValidationUtils.ThrowIfIsOutOfRange(MinCounter, MaxCounter, value.Counter);
        }
    }

}
