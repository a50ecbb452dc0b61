/*
 * Adapts the shared reverse-flow threshold configuration register to this terminal. A single unit
 * and the volume decimal places come from the constructor. The pulse type and averaging period are
 * read from the watermeter register on demand. Those reads throw
 * AtValueFromRegisterIsNeededException while the watermeter register has no value, and
 * IsDependentOn reports the watermeter as the prerequisite. Unlike the other threshold registers,
 * Encode takes a plain decimal, and each conversion is followed by an Encoded or Decoded event.
 */
using System;
using System.Diagnostics;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds
{
    public partial class CfgReverseFlowEventThreshold : CfgReverseFlowEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;

        #region Properties

        /// <summary>
        /// The one unit this threshold uses, fixed at construction.
        /// </summary>
        private readonly Units _unit;
        public override Units Unit
        {
            [DebuggerStepThrough]
            get { return _unit; }
        }

        /// <summary>
        /// Refuses to return watermeter data while the watermeter register is empty, and names that
        /// register's number in the exception.
        /// </summary>
        private Data.Watermeter WatermeterValue
        {
            get
            {
                if (_watermeter.ValueObject == null)
                    throw new AtValueFromRegisterIsNeededException(_watermeter.Number);
                return _watermeter.Value;
            }
        }
        /// <summary>
        /// New array, sole element the watermeter.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { _watermeter }; }
        }

        /// <summary>
        /// Casts by numeric value into the base's enum type, and throws through WatermeterValue
        /// when the watermeter is empty.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        /// <summary>
        /// Reflects the watermeter's current averaging duration each time it is read.
        /// </summary>
        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }

        /// <summary>
        /// Identifier byte of this register.
        /// </summary>
        public override byte Number
        {
            get { return 0xa9; }
        }
        #endregion

        #region Events
        public event EventHandler Encoded;

        public event EventHandler Decoded;
        #endregion

        #region Methods
        /// <summary>
        /// Passes the base result through and raises Decoded, unless the base threw.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
                Decoded(this, EventArgs.Empty);

            return result;
        }

        /// <summary>
        /// The threshold arrives as a decimal; the base does the conversion, and Encoded follows
        /// it.
        /// </summary>
        public override bool Encode(decimal value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
                Encoded(this, EventArgs.Empty);

            return result;
        }
        #endregion

        #region Ctors

        internal CfgReverseFlowEventThreshold(Watermeter watermeter, Units unit, sbyte volumeDecimalPlaces)
            : base(volumeDecimalPlaces)
        {
            // A null watermeter is rejected before the fields are written.
            if (watermeter == null)
                throw new ArgumentNullException("watermeter");
            _watermeter = watermeter;
            _unit = unit;

            //Events initialization.
            this._dependncyResolver = new RegisterDependncyResolver(this);
            // Records the watermeter in this register's resolver.
            this._dependncyResolver.Add(_watermeter);
        }
        #endregion
    }
}
