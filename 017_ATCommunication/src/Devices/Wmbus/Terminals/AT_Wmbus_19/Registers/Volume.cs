/*
 * Read-only volume register, number 0x10, reporting its value with the decimal places given at
 * construction through ValueDecimalPlaces. Like Flow, it takes its pulse type and averaging period
 * from the shared Watermeter register, lists that register in IsDependentOn and subscribes a
 * dependency resolver to its property changes. Reading either property before the watermeter has a
 * value therefore throws. Encode and Decode call VolumeBase and then raise Encoded or Decoded.
 */
using System;
using System.ComponentModel;

using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

using Data = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;


namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers
{
    /// <summary>
    /// Object of communication. Volume register.
    /// </summary>
    public class Volume : VolumeBase, IDependentRegister
    {
        #region Fields

        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        private readonly sbyte _decimalPlaces;

        #endregion

        /// <summary>
        /// Fails with AtValueFromRegisterIsNeededException, carrying the watermeter's register
        /// number, while the watermeter has no value.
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


        #region VolumeBase Members

        protected override WaterMeterPulseTypes PulseType
        {
            get
            {
                return (WaterMeterPulseTypes)WatermeterValue.PulseType;
            }
        }

        protected override int AverageDurationPeriod
        {
            get
            {
                return WatermeterValue.AveragingDurationValue;
            }
        }

        #endregion


        public override Units Unit
        {
            get
            {
                return _unit;
            }
        }


        #region Constructors

        /// <summary>
        /// The watermeter is checked for null before any field is set, so a rejected call leaves no
        /// resolver subscribed.
        /// </summary>
        internal Volume(Watermeter watermeter, Units unit, sbyte decimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;
            _unit = unit;
            _decimalPlaces = decimalPlaces;

            _dependncyResolver = new RegisterDependncyResolver(this);

            _dependncyResolver.Add((INotifyPropertyChanged)_watermeter);
        }

        #endregion


        #region Functions

        public event System.EventHandler Encoded;

        /// <summary>
        /// Raises Encoded after VolumeBase has encoded, whether it returned true or false. An
        /// exception from the base skips the event.
        /// </summary>
        public override bool Encode(decimal value)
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
        /// Raises Decoded after VolumeBase decodes, following the same rule as Encode.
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

        public override byte Number
        {
            get
            {
                return 0x10;
            }
        }

        /// <summary>
        /// Reported as read-only, though Encode is still overridden and raises Encoded.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Here the constructor's decimal places feed ValueDecimalPlaces, whereas Flow feeds them
        /// to DecimalPlaces.
        /// </summary>
        public override sbyte ValueDecimalPlaces
        {
            get
            {
                return _decimalPlaces;
            }
        }

        #endregion
    }
}
