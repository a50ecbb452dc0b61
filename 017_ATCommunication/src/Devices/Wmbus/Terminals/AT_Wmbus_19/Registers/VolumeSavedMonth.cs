/*
 * Monthly saved-volume register whose number is its register code, one of 0x70 through 0x7F, and
 * whose month count grows with that code. Pulse type comes from the shared Watermeter register.
 * That register is listed in IsDependentOn and observed through a dependency resolver, so using
 * PulseType before the watermeter has a value throws. The device date-time provider goes to
 * VolumeSavedMonthBase. Encode takes an array of ReadData and, like Decode, raises its event after
 * the base call returns.
 */
using System;
using System.ComponentModel;

using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Exceptions;
using AT.Communication.Reads;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

using Data = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;


namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers
{
    /// <summary>
    /// Object of communication. VolumeSavedMonth register
    /// </summary>
    public class VolumeSavedMonth : VolumeSavedMonthBase, IDependentRegister
    {
        #region Fields

        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        private readonly byte _registerCode;

        #endregion


        public override Units Unit
        {
            get
            {
                return _unit;
            }
        }

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException with the watermeter's number while its value
        /// is null.
        /// </summary>
        private Data.Watermeter WatermeterValue
        {
            get
            {
                if (_watermeter.ValueObject == null)
                {
                    throw new AtValueFromRegisterIsNeededException(_watermeter.Number);
                }
                return (Data.Watermeter)_watermeter.Value;
            }
        }


        #region IDependentRegister Members

        public override IRegister[] IsDependentOn
        {
            get
            {
                return new IRegister[] { _watermeter };
            }
        }

        #endregion


        #region VolumeSavedMonthBase members

        protected override WaterMeterPulseTypes PulseType
        {
            get
            {
                return (WaterMeterPulseTypes)WatermeterValue.PulseType;
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Codes below 0x70 or above 0x7F are rejected with a plain Exception. The range check runs
        /// before the null check, so an out-of-range code with a null watermeter throws Exception
        /// rather than ArgumentNullException.
        /// </summary>
        internal VolumeSavedMonth(byte registerCode, IDateTimeProvider deviceDateTimeProvider, Watermeter watermeter, Units unit)
            : base(deviceDateTimeProvider)
        {
            if (registerCode < 0x70 || registerCode > 0x7F)
            {
                throw new Exception("Invalid register");
            }
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _registerCode = registerCode;
            _watermeter = watermeter;
            _unit = unit;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add((INotifyPropertyChanged)_watermeter);
        }

        #endregion


        #region Functions

        public event System.EventHandler Encoded;

        /// <summary>
        /// Encoded is raised after the base encode returns, regardless of its result. An exception
        /// from the base skips it.
        /// </summary>
        public override bool Encode(ReadData[] value)
        {
            var ret = base.Encode(value);
            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }
            return ret;
        }

        public event System.EventHandler Decoded;

        /// <summary>
        /// Decoded is raised after the base decode returns, regardless of its result. An exception
        /// from the base skips it.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            bool ret = base.Decode(data, isRead);
            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }
            return ret;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Number of months in one register
        /// </summary>
        protected override int NumberOfMonths
        {
            get
            {
                // Code 0x70 gives 1 month and 0x7F gives 16. For 0x74, 0x74 - 0x70 + 1 = 5.
                return _registerCode - 0x70 + 1;
            }
        }

        #endregion


        #region Register Properties
        
        public override byte Number
        {
            get
            {
                return _registerCode;
            }
        }
        
        #endregion
    }
}
