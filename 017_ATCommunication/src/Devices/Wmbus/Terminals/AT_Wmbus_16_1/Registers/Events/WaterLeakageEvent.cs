/*
 * Concrete water-leakage event register that leaves decoding and alarm handling to
 * WaterLeakageEventBase. It supplies only the pulse type, the volume unit and the register number.
 * Volume decimal places and both providers go to the base constructor.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Enums;
using AT.Events;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events
{
	/// <summary>
	/// 	Provides final object for water leakage event register.
	/// </summary>
	public class WaterLeakageEvent : WaterLeakageEventBase
	{
        #region private read-only field(s).

        /// <summary>
        /// Set once in the constructor and returned by PulseType.
        /// </summary>
        private readonly WaterMeterPulseTypes _pulseType;

        /// <summary>
        /// Set once in the constructor and returned by VolumeUnit.
        /// </summary>
        private readonly Units _volumeUnit;

        #endregion

        #region WaterLeakageEventBase implementation

        protected override WaterMeterPulseTypes PulseType
	    {
            get { return _pulseType; }
	    }

	    public override Units VolumeUnit
	    {
	        get { return _volumeUnit; }
	    }

        /// <summary>
        /// Internal; the providers and decimal places are passed straight to WaterLeakageEventBase.
        /// </summary>
        internal WaterLeakageEvent(
            IDateTimeProvider deviceDateTimeProvider, 
            IEventTypeConfigurationProvider deviceEvents, 
            WaterMeterPulseTypes pulseType,
            Units volumeUnit,
            sbyte volumeDecimalPlaces)
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
	    {
	        _pulseType = pulseType;
	        _volumeUnit = volumeUnit;
	    }
        #endregion

        #region AT.Communication.Registers.Register implemntation.

        /// <summary>
        /// Register number is the only Register member overridden in this class.
        /// </summary>
        public override byte Number
		{
            get { return 0x87; }
		}

        #endregion #region AT.Communication.Registers.Register implemntation.
	}
}
