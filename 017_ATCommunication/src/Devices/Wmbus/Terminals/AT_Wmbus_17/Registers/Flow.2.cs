/*
 * Implements the flow register 0x11, whose pulse type and averaging period come from a shared
 * Watermeter register rather than fixed values. IsDependentOn names that register, and the
 * WatermeterValue getter throws AtValueFromRegisterIsNeededException with the Watermeter number
 * while the register has no value, so the Watermeter must be decoded first. Decode and Encode wrap
 * the base coder and raise Decoded or Encoded once it returns.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers
{
    public class Flow : FlowBase, IDependentRegister
    {
        private readonly Units _unit;
        private readonly sbyte _decimalPlaces;
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;

        public override Units Unit => _unit;
        protected override sbyte DecimalPlaces => _decimalPlaces;

        /// <summary>
        /// PulseType and AverageDurationPeriod both read through this getter, so any base
        /// conversion that needs them fails the same way until Watermeter has been read.
        /// </summary>
        private Data.Watermeter WatermeterValue
        {
            get
            {
                if (_watermeter.ValueObject == null)
                {
                    throw new AtValueFromRegisterIsNeededException(_watermeter.Number);
                }
                return _watermeter.Value;
            }
        }
        public override IRegister[] IsDependentOn => new IRegister[] { _watermeter };

        #region Watermeter data
        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes) WatermeterValue.PulseType;
        protected override int AverageDurationPeriod => WatermeterValue.AveragingDurationValue;
        #endregion Watermeter data

        #region Events

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// The event fires after the base decode whatever that decode returned, and the base result
        /// is passed back unchanged; Encode below follows the same order.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            Decoded?.Invoke(this, EventArgs.Empty);

            return result;
        }

        public override bool Encode(decimal value)
        {
            var result = base.Encode(value);

            Encoded?.Invoke(this, EventArgs.Empty);

            return result;
        }

#endregion Events

        #region Constructor
        /// <summary>
        /// A null watermeter throws ArgumentNullException at once, and the cast below throws
        /// InvalidCastException if the given Watermeter does not implement INotifyPropertyChanged.
        /// </summary>
        internal Flow(Watermeter watermeter, Units unit, sbyte decimalPlaces)
        {
            this._watermeter = watermeter ?? throw new ArgumentNullException(nameof(watermeter));
            this._unit = unit;
            this._decimalPlaces = decimalPlaces;

            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add((INotifyPropertyChanged) _watermeter);
        }
        #endregion Constructor


        #region Number

        public override byte Number => 0x11;
        #endregion Number
    }
}
