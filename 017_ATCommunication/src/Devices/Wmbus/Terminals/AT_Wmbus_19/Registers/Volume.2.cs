/*
 * Presents the volume register as read-only. Its unit and decimal places are set at construction,
 * and its pulse type and averaging period are pulled from the shared watermeter register's decoded
 * value. Using either of those two before the watermeter has been decoded throws
 * AtValueFromRegisterIsNeededException with the watermeter's register number. Decoded and Encoded
 * are raised after each base call, and the base result is passed through.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Converters;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Communication.Registers.Converters;
using AT.Communication.Tools;
using AT.Converters.BitConverters;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers
{
    public class Volume : VolumeBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        private readonly sbyte _decimalPlaces;

        public event System.EventHandler Encoded;
        public event System.EventHandler Decoded;

        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, System.EventArgs.Empty);
            }

            return result;
        }

        public override bool Encode(decimal value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, System.EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// PulseType and AverageDurationPeriod both go through this guard, so both fail the same
        /// way while the watermeter has no decoded value.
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

        /// <summary>
        /// Returns a new one-element array on each call, listing only the watermeter.
        /// </summary>
        public override IRegister[] IsDependentOn => new IRegister[]
        {
            _watermeter
        };

        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;

        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }

        public override Units Unit => _unit;

        /// <summary>
        /// The collection builds this register with M3 and 1 decimal place. The decimal count is
        /// exposed through ValueDecimalPlaces.
        /// </summary>
        internal Volume(Watermeter watermeter, Units unit, sbyte decimalPlaces)
        {
            if(watermeter == null) throw new System.ArgumentNullException("watermeter");

            _watermeter = watermeter;
            _unit = unit;
            _decimalPlaces = decimalPlaces;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(watermeter);

        }



        public override byte Number => 16;

        /// <summary>
        /// Reported as true for every instance of this register.
        /// </summary>
        public override bool IsReadOnly => true;

        public override sbyte ValueDecimalPlaces => _decimalPlaces;
    }
}
