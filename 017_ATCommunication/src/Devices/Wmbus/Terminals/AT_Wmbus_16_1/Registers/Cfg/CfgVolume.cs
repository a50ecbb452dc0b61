using AT;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Enums;
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
	/// <summary>
	/// Represents following registers:
	/// CFGWATERMETERCONFIGHIGHWORKINGTIME
	/// CFGWATERMETERCONFIGLOWWORKINGTIME
	/// CFGWATERMETERCONFIGHIGHFLOWTHRESHOLD
	/// CFGWATERMETERCONFIGLOWFLOWTHRESHOLD
	/// CFGWATERMETERCONFIGSENSORTYPE
	/// CFGWATERMETERCONFIGFLOWUNITS
	/// CFGWATERMETERCONFIGDECIMALPOINTFLOW
	/// CFGWATERMETERCONFIGPOWERDECIMALPOINT
	/// CFGWATERMETERCONFIGENERGYUNITS
	/// CFGWATERMETERCONFIGMINFLOWFORREVPOWER
	/// CFGWATERMETERCONFIGMAXFLOWFORREVPOWER
	/// CFGWATERMETERCONFIGHEATINGTYPE CFGWATERMETERCONFIGHEATINGLOW
	/// CFGWATERMETERCONFIGHEATINGHIGH CFGWATERMETERCONFIGNOMINALFLOWPURE CFGWATERMETERCONFIGMAXIMUMFLOW
	/// CFGWATERMETERCONFIGMINIMUMFLOW CFGWATERMETERCONFIGTRANSITIONFLOW CFGWATERMETERCONFIGPRESSURE
	/// CFGWATERMETERCONFIGWATERTEMPERATUREAVERAGETIME CFGWATERMETERCONFIGCOOLERTEMPERATUREAVERAGETIME CFGWATERMETERCONFIGHEATINGSENSORTYPE
	/// CFGWATERMETERCONFIGDIFFERENTIALPRESSUREHIGH CFGWATERMETERCONFIGDIFFERENTIALPRESSURELOW CFGWATERMETERCONFIGT1
	/// CFGWATERMETERCONFIGT2 CFGWATERMETERCONFIGMAX CFGWATERMETERCONFIGADCR CFGWATERMETERCONFIGADCRM
	/// CFGWATERMETERCONFIGPULSEINPUT CFGWATERMETERCONFIGTECHNOLOGY CFGWATERMETERCONFIGLEAKLEVEL
	/// </summary>
	public class CfgVolume : CfgVolumeBase
	{
		/// <summary>
		/// Register 0xA1. The pulse type, averaging period, unit and decimal places are fixed per
		/// instance and reach the base class only through these overrides.
		/// </summary>
		private readonly WaterMeterPulseTypes _pulseType;
		private readonly int _averageDurationPeriod;
		private readonly Units _unit;
		private readonly sbyte _decimalPlaces;

		protected override WaterMeterPulseTypes PulseType
		{
			get { return _pulseType; }
		}

		protected override int AverageDurationPeriod
		{
			get { return _averageDurationPeriod; }
		}

		public override Units Unit
		{
			get { return _unit; }
		}

		public override decimal MaxValue
		{
			// Eight decimal digits scaled by 0.001: 99999999 * 0.001 = 99999.999. This bound stays
			// the same whatever ValueDecimalPlaces the instance was given.
			get { return 99999999*0.001m; }
		}

		public override decimal MinValue
		{
			get { return 0.0m; }
		}

		/// <summary>
		/// Initializes new instance of <see cref="CfgVolume"/> class.
		/// </summary>
		/// <param name="pulseType">Type of register's pulse.</param>
		/// <param name="averageDurationPeriod">Duration of average data period.</param>
		/// <param name="unit">Measured unit.</param>
		/// <param name="decimalPlaces">Number of decimal places.</param>
		public CfgVolume(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units unit, sbyte decimalPlaces)
		{
			_pulseType = pulseType;
			_averageDurationPeriod = averageDurationPeriod;
			_unit = unit;
			_decimalPlaces = decimalPlaces;
		}

		/// <summary>
		/// Represents Rx (Volume input) number.
		/// </summary>
		public override byte Number { get { return 0xA1; } }

		/// <summary>
		/// Represents sbyte decimal places that represents unit decimal places. 
		/// </summary>
		public override sbyte ValueDecimalPlaces { get { return _decimalPlaces; } }
	}
}
