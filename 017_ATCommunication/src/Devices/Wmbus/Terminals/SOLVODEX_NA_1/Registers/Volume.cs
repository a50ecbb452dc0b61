/*
 * Turns a watermeter's 32-bit pulse counter into a volume in cubic metres and back. Its VIF code,
 * upper bound and default pulse weight come from the linked Watermeter register, which it lists as
 * its dependency for reads and read keys. A decode from a full Parameter takes the pulse weight
 * from the VIB multiplier and keeps it in _pulseWeightTmpM3, so later conversions use that weight
 * instead of the watermeter's. Volumes are rounded to the decimal places that match the pulse
 * weight.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;
using AT.Models.Parameters;
using Parameter = AT.Communication.Protocols.Wmbus.Parameters.Parameter;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    public class Volume : WmbusRegisterWatermeterDependent<decimal>, IRegisterBuildInType<decimal>
    {
        /// <summary>
        /// The reported length is three more than the register's data Length.
        /// </summary>
        public override int GetMbusParameterLength()
        {
            return 3 + Length;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        internal Volume(Watermeter watermeter) : base(watermeter) { }

        public virtual decimal MinValue { get { return 0.0m; } }
        /// <summary>
        /// The upper bound is the linked watermeter's MeterMaxVolume, so it changes whenever that
        /// register changes.
        /// </summary>
        public virtual decimal MaxValue { get { return WatermeterValue.MeterMaxVolume; } }
        internal override Units Unit { get { return Units.VolumeL; } }
        internal override ValueTypes ValueType { get { return ValueTypes.Volume; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_32_BIT_INTEGER; } }
        public override IRegister[] ReadKeyIsDependentOn { get { return new IRegister[] { WatermeterRegister }; } }
        public override IRegister[] IsDependentOn { get { return new IRegister[] { WatermeterRegister }; } }
        internal override VIF_CODES VifCode { get { return WatermeterValue.GetVolumeVifCode(); } }

        internal override bool AlwaysCreateNewParameter {get { return true; }}

        public override byte Number { get { return 16; } }
        public override bool IsReadOnly { get { return false; } }

        #region Overrides of Register

        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        #endregion

        public int MinNumberOfPulses
        {
            get { return 0; }
        }

        public int MaxNumberOfPulses
        {
            get { return int.MaxValue; }
        }

        /// <summary>
        /// Returns null when no parameter or data value exists yet. Otherwise the raw register
        /// integer is returned as-is, because a register value equals a pulse count here (see
        /// CalculateNumberOfPulses).
        /// </summary>
        public int? NumberOfPulses
        {
            get
            {
                var parameter = Parameter;

                if ((parameter == null) || (parameter.DataValue == null))
                    return null;

                return (int)parameter.DataValue;
            }
        }

        private decimal? _pulseWeightTmpM3;

        /// <summary>
        /// A weight taken from a decoded VIB takes priority over the watermeter's PulseWeight. Once
        /// set, it stays in use for this instance.
        /// </summary>
        public decimal PulseWeightM3
        {
            get
            {
                if (_pulseWeightTmpM3.HasValue)
                {
                    return _pulseWeightTmpM3.Value;
                }
                return WatermeterValue.PulseWeight;
            }
        }

        #region Overrides of RegisterBuildInTypeBase<int>
        /// <summary>
        /// The VIB multiplier is divided by 1000 to give the weight in cubic metres, and it is
        /// stored before CalculateVolume runs so that the new weight is used.
        /// </summary>
        public override decimal OnDecode(Parameter parameter)
        {
            var registerRawValue = (int)parameter.DataValue;
            _pulseWeightTmpM3 = parameter.VIB.Multiplier/1000;
            return CalculateVolume(registerRawValue);
        }

        /// <summary>
        /// This overload does not update the pulse weight, so it uses whichever weight is current.
        /// </summary>
        protected override decimal OnDecode(byte[] data)
        {
            var paramData = new TypeB(data, Type);
            return CalculateVolume((int)(TypeBase)paramData);
        }

        protected override void ValidateOnEncode(decimal value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinValue, MaxValue, value);
        }

        protected override byte[] OnEncode(decimal value)
        {
            var registerRawValue = CalculateRegisterFromVolume(value);
            Parameter.Encode(registerRawValue);
            return Parameter.Data;
        }
        #endregion

        public int CalculateRegisterFromNumberOfPulses(int numberOfPulses)
        {
            return numberOfPulses;
        }

        public int CalculateNumberOfPulses(int registerRawValue)
        {
            return registerRawValue;
        }

        /// <summary>
        /// The volume is first rounded to the places for the current pulse weight, then divided by
        /// the weight and rounded to a whole count. Example: with a weight of 0.01, a volume of 2.5
        /// gives 250.
        /// </summary>
        public int CalculateRegisterFromVolume(decimal volume)
        {
            volume = RoundVolume(volume, PulseWeightM3);

            return (int)(volume / PulseWeightM3).Round(0);
        }

        /// <summary>
        /// Multiplies the count by the pulse weight and rounds the result. Example: 250 pulses at
        /// 0.01 give 2.50.
        /// </summary>
        public decimal CalculateVolume(int registerRawValue)
        {
            var ret = registerRawValue*PulseWeightM3;

            ret = RoundVolume(ret, PulseWeightM3);

            return ret;
        }

        /// <summary>
        /// The pulse weight in litres, truncated to an int, chooses the number of decimal places.
        /// </summary>
        private decimal RoundVolume(decimal value, decimal pulseWeightM3)
        {
            var places = WmbusWaterMeterPulse.GetDecimalPlacesM3((int)(pulseWeightM3 * 1000));
            value = value.Round(places);
            return value;
        }

        public override ParameterBase[] GetParameters()
        {
            // This expects a decoded parameter to be present, since NumberOfPulses.Value is read.
            // It returns the pulse count and the volume in m³ together.
            ParameterBase[] ret = { new Numeric(Types.PulseNumber, NumberOfPulses.Value, "1.1"), new Numeric(Types.Volume, Value, null, AT.Models.Parameters.Units.M3, "1.1") };
            return ret;
        }
        internal override bool HasInstantReadParameters{ get { return true; }}
    }
}
