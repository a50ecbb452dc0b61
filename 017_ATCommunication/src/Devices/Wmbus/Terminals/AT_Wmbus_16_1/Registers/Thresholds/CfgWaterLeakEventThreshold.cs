/*
 * Concrete configuration register for the water-leak event threshold.
 * CfgWaterLeakEventThresholdBase handles its behaviour. This class provides the pulse type,
 * averaging period, flow threshold unit and register number, and passes the flow decimal places to
 * the base constructor.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds
{
	/// <summary>
	/// 	Provides final object for configuration water leak event threshold.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Cfg-9">shall</requirement>
	public class CfgWaterLeakEventThreshold : CfgWaterLeakEventThresholdBase
	{
		#region private read-only field(s).

		/// <summary>
		/// Pulse type, averaging period and flow threshold unit are stored once by the constructor
		/// and exposed through the overrides below.
		/// </summary>
		private readonly WaterMeterPulseTypes _pulseType;

        private readonly int _averageDurationPeriod;

	    private readonly Units _flowThresholdDtUnit;

	    private readonly int _decimalPlaces;
			
		#endregion

        #region CfgWaterLeakEventThresholdBase implementation

        protected override WaterMeterPulseTypes PulseType
	    {
            get { return _pulseType; }
	    }

        protected override int AverageDurationPeriod
	    {
            get { return _averageDurationPeriod; }
	    }

	    public override Units FlowThresholdDtUnit
	    {
	        get { return _flowThresholdDtUnit; }
	    }
        #endregion

        #region ctor

        /// <summary>
        /// Internal; flowDecimalPlaces goes to the base and the other three arguments are stored in
        /// read-only fields.
        /// </summary>
        internal CfgWaterLeakEventThreshold(
			WaterMeterPulseTypes pulseType, 
            int averageDurationPeriod, 
            Units flowThresholdDtUnit,
			sbyte flowDecimalPlaces)
            : base(flowDecimalPlaces)
		{
			_pulseType = pulseType;
            _averageDurationPeriod = averageDurationPeriod;
		    _flowThresholdDtUnit = flowThresholdDtUnit;
		}

		#endregion ctor

		#region AT.Communication.Registers.Register implementation.

		/// <summary>
		/// Register number only; Length and encoding are not overridden in this class.
		/// </summary>
		public override byte Number  
		{
			get { return 0xAA; }
		}

		#endregion
	}
}
