/*
 * Concrete minimum-flow event register that leaves its behaviour to MinFlowEventBase. It supplies
 * only the pulse type, the volume unit and the register number. Volume decimal places and both
 * providers are passed to the base constructor.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Enums;
using AT.Events;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events
{
	/// <summary>
	/// 	Provides final object for minimum flow event register.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Ev-10">shall</requirement>
	public class MinFlowEvent : MinFlowEventBase
	{
        #region private read-only field(s).

        /// <summary>
        /// Both fields are set once in the constructor and returned by the overrides below.
        /// </summary>
        private readonly WaterMeterPulseTypes _pulseType;

        private readonly Units _volumeUnit;

        #endregion

        protected override WaterMeterPulseTypes PulseType
        {
            get { return _pulseType; }
        }

	    public override Units VolumeUnit
	    {
	        get { return _volumeUnit; }
	    }

        internal MinFlowEvent(
            IDateTimeProvider deviceDateTimeProvider,
            IEventTypeConfigurationProvider deviceEvents,
            WaterMeterPulseTypes pulseType,
            Units volumeUnit,
            sbyte volumeDecimalPlaces)
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
	    {
	        // This check runs only after the base constructor has already been called with the
	        // same deviceEvents argument.
	        if (deviceEvents == null)
	        {
	            throw new ArgumentNullException("deviceEvents");
	        }
	        _pulseType = pulseType;
	        _volumeUnit = volumeUnit;
	    }

        #region AT.Communication.Registers.Register implemntation.

        /// <summary>
        /// Register number only; everything else comes from MinFlowEventBase.
        /// </summary>
        public override byte Number
		{
            get { return 0x84; }
		}

		#endregion
	}
}
