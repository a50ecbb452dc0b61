/*
 * Concrete reverse-flow event register whose behaviour lives in ReverseFlowEventBase. It supplies
 * only the pulse type, the volume unit and the register number. Volume decimal places and both
 * providers are forwarded to the base constructor unchanged.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Enums;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events
{
	/// <summary>
	/// 	Provides final object for reverse flow event register.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Ev-13">shall</requirement>
	public class ReverseFlowEvent : ReverseFlowEventBase
	{
        #region private field(s)

        /// <summary>
        /// Stored once by the constructor and returned by PulseType.
        /// </summary>
        private readonly WaterMeterPulseTypes _pulseType;

	    /// <summary>
	    /// Stored once by the constructor and returned by VolumeUnit.
	    /// </summary>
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

	    /// <summary>
	    /// Internal; the providers and decimal places go to the base, the rest is kept here.
	    /// </summary>
	    internal ReverseFlowEvent(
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

	    #region AT.Communication.Registers.Register implemntation.
		
		/// <summary>
		/// Only the register number is defined in this class.
		/// </summary>
		public override byte Number
		{
            get { return 0x86; }
		}

		#endregion
	}
}
