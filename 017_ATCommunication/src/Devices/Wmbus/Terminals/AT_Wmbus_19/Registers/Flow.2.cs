/*
 * Makes the flow register take its pulse type and averaging period from a shared watermeter
 * register instead of fixing them, and tells listeners about every decode and encode. Both
 * overrides read the watermeter's decoded value when asked. So the watermeter must be decoded
 * before the base class needs them, or an AtValueFromRegisterIsNeededException with the
 * watermeter's register number is thrown. The unit and decimal places are fixed when the
 * collection builds the register.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Converters;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Communication.Registers.Converters;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers
{
    public class Flow : FlowBase, IDependentRegister
    {
        private readonly Units _unit;
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly sbyte _decimalPlaces;

        public event System.EventHandler Encoded;
        public event System.EventHandler Decoded;

        /// <summary>
        /// The event fires after the base decode whatever that decode returned, so handlers must
        /// check the register's state themselves. The base result is passed back unchanged.
        /// </summary>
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

        public override Units Unit => _unit;
        protected override sbyte DecimalPlaces => _decimalPlaces;

        /// <summary>
        /// Both watermeter-backed overrides use this guard: a null ValueObject means the watermeter
        /// has not been decoded yet.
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

        public override IRegister[] IsDependentOn => new IRegister[]
        {
            _watermeter
        };

        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;

        protected override int AverageDurationPeriod
        {
	        get { return WatermeterValue.AveragingDurationValue; }
        }

        /// <summary>
        /// The watermeter is checked before anything is stored. The collection passes M3perH with 3
        /// decimal places.
        /// </summary>
        internal Flow(Watermeter watermeter, Units unit, sbyte decimalPlaces)
        {
            if (watermeter == null) 
                throw new System.ArgumentNullException("watermeter");

            _watermeter = watermeter;
            _unit = unit;
            _decimalPlaces = decimalPlaces;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(watermeter);
        }



        public override byte Number => 17;
    }
}
