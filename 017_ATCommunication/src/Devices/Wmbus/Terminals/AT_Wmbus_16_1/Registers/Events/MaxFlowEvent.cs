/*
 * Concrete maximum-flow event register; MaxFlowEventBase handles the register's behaviour. This
 * class supplies settings fixed at construction: pulse type, averaging period, and volume and flow
 * units. It also supplies the register number. The decimal places for volume and flow go straight
 * to the base constructor together with both providers.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Enums;
using AT.Events;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events
{
	/// <summary>
	/// 	Provides final object for maximum flow event register.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Ev-6">shall</requirement>
	public class MaxFlowEvent : MaxFlowEventBase
	{
        #region private read-only field(s).

        /// <summary>
        /// Pulse type, averaging period and both units are set once by the constructor and exposed
        /// unchanged through the overrides below.
        /// </summary>
        private readonly WaterMeterPulseTypes _pulseType;

        private readonly int _averageDurationPeriod;

        private readonly Units _volumeUnit;

	    private readonly Units _flowUnit;

        #endregion

	    protected override WaterMeterPulseTypes PulseType
	    {
            get { return _pulseType; }
	    }

	    protected override int AverageDurationPeriod
	    {
            get { return _averageDurationPeriod; }
	    }

	    public override Units VolumeUnit
	    {
	        get { return _volumeUnit; }
	    }

	    public override Units MaxFlowUnit
	    {
	        get { return _flowUnit; }
	    }

	    /// <summary>
	    /// Internal; the two providers and both decimal-place counts are passed to MaxFlowEventBase
	    /// as given, and the remaining four arguments are stored here.
	    /// </summary>
	    internal MaxFlowEvent(
            IDateTimeProvider deviceDateTimeProvider, 
            IEventTypeConfigurationProvider deviceEvents, 
            WaterMeterPulseTypes pulseType,
            int averageDurationPeriod,
            Units volumeUnit,
            Units flowUnit,
            sbyte volumeDecimalPlaces,
            sbyte flowDecimalPlaces)
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces, flowDecimalPlaces)
	    {
	        _pulseType = pulseType;
            _averageDurationPeriod = averageDurationPeriod;
	        _volumeUnit = volumeUnit;
	        _flowUnit = flowUnit;
	    }

	    #region AT.Communication.Registers.Register implemntation.
		
		/// <summary>
		/// Only the register number is overridden here; Length, IsEvent and alarm handling are not
		/// overridden in this class and so come from MaxFlowEventBase.
		/// </summary>
		public override byte Number
		{
            get { return 0x85; }
		}

        #endregion #region AT.Communication.Registers.Register implemntation.
	}
}
