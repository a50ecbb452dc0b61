using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_AH.Registers
{
    /// <summary>
    /// The accosiated register of the "CfgWaterLeakEventThreshold".
    /// </summary>
    public class CfgWaterLeakEventThreshold : CfgWaterLeakEventThresholdBase
	{
        #region Fields
        /// <summary>
        /// These values are fixed at construction. This register therefore needs no other
        /// register's value, unlike the AT_Wmbus_17 version, which takes a Watermeter register.
        /// </summary>
        private readonly WaterMeterPulseTypes _pulseType;
	    private readonly int _averageDurationPeriod;
	    private readonly Units _flowThresholdDtUnit;
	    #endregion  
        
		#region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CfgWaterLeakEventThreshold"/> class.
        /// </summary>
        /// <param name="pulseType">The pulse weight.</param>
        /// <param name="averageDurationPeriod">The average duration period.</param>
        /// <param name="flowThresholdDtUnit">The unit used for the flow thresholds.</param>
        /// <param name="flowDecimalPlaces">The decimal places used for generate flow thresholds.</param>
        internal CfgWaterLeakEventThreshold(
	        WaterMeterPulseTypes pulseType, 
	        int averageDurationPeriod,
	        Units flowThresholdDtUnit, 
	        sbyte flowDecimalPlaces)
            : base(flowDecimalPlaces)
	    {
	        // Stored as given, with no range check. Only the decimal places are handed to the base
	        // constructor.
	        _pulseType = pulseType;
	        _averageDurationPeriod = averageDurationPeriod;
	        _flowThresholdDtUnit = flowThresholdDtUnit;
		}
		#endregion

        #region Properties

        /// <summary>
        /// Gets the pulse weight.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
	    {
	        // Always the weight passed to the constructor, whatever the device currently reports.
	        get
	        {
	            return _pulseType;
	        }
	    }
        
	    /// <summary>
	    /// Gets the average duration period.
	    /// </summary>
	    protected override int AverageDurationPeriod
	    {
	        // Always the constant from the constructor; the 18_AH collection passes 10.
	        get
	        {
	            return _averageDurationPeriod;
	        }
	    }

	    /// <summary>
        /// Gets the unit used for the flow thresholds.
        /// </summary>
        public override Units FlowThresholdDtUnit
	    {
	        // The unit is fixed per instance; the 18_AH collection passes l/h.
	        get
	        {
	            return _flowThresholdDtUnit;
	        }
	    }

		/// <summary>
		/// Gets the number of register.
		/// </summary>
		public override byte Number => 0xAA;
		#endregion
	}
}
