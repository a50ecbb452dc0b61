/*
 * Binds the minimum-flow event threshold to the shared watermeter register, which supplies the
 * pulse type and averaging period whenever the base conversion asks for them. Reading either
 * before the watermeter has a decoded value throws AtValueFromRegisterIsNeededException. The
 * register carries two scales, one for the volume per measurement and one for the flow threshold,
 * each with its own unit and decimal places. It raises Decoded or Encoded after each base call
 * returns.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Converters.EventThreshold;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Communication.Registers.Converters;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds
{
    public partial class CfgMinFlowEventThreshold : CfgMinFlowEventThresholdBase, IDependentRegister
    {
		private readonly RegisterDependncyResolver _dependncyResolver;
		private readonly Watermeter _watermeter;
		private readonly Units _volumePerMeasurementUnit;
		private readonly Units _flowThresholdDtUnit;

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

        /// <summary>
        /// Encoded is raised after the base encode regardless of its result, and that result is
        /// returned unchanged.
        /// </summary>
        public override bool Encode(AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data.MinFlowEventThreshold value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, System.EventArgs.Empty);
            }

            return result;
        }

        public override Units VolumePerMeasurementUnit => _volumePerMeasurementUnit;
        public override Units FlowThresholdDtUnit => _flowThresholdDtUnit;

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

        /// <summary>
        /// The watermeter's raw pulse type is cast straight to WaterMeterPulseTypes, with no range
        /// check here.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;

        protected override int AverageDurationPeriod
        {
	        get { return WatermeterValue.AveragingDurationValue; }
        }

        /// <summary>
        /// Both decimal counts go to the base, volume first, and the units are kept here. The
        /// collection passes (M3, L, 1, 1), so the volume per measurement is in M3 and the flow
        /// threshold in L, each with 1 decimal place.
        /// </summary>
        internal CfgMinFlowEventThreshold(Watermeter watermeter, Units volumePerMeasurementUnit, Units flowThresholdDtUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces) : 
			base(volumeDecimalPlaces, flowDecimalPlaces)
        {
            if (watermeter == null) 
                throw new System.ArgumentNullException("watermeter");

            _watermeter = watermeter;
            _volumePerMeasurementUnit = volumePerMeasurementUnit;
	        _flowThresholdDtUnit = flowThresholdDtUnit;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(watermeter);
        }



        public override byte Number
        {
	        get { return 0xA7; }
        }
    }
}
