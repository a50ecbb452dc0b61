using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_BH.Registers
{
    /// <summary>
    /// Konfigurační registr - práh události - Voda uníká
    /// </summary>
    public class CfgWaterLeakEventThreshold : CfgWaterLeakEventThresholdBase
    {
        private readonly WaterMeterPulseTypes _pulseType;
        private readonly int _averageDurationPeriod;
        private readonly Units _flowThresholdDtUnit;


        /// <summary>
        /// Hmotnost pulzu vodoměru
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return _pulseType; }
        }


        /// <summary>
        /// Doba periody zprůměrování
        /// </summary>
        protected override int AverageDurationPeriod
        {
            get { return _averageDurationPeriod; }
        }


        /// <summary>
        /// Odpovídající jednotky průtoku - DT
        /// </summary>
        public override Units FlowThresholdDtUnit
        {
            get { return _flowThresholdDtUnit; }
        }


        /// <summary>
        /// Vrací novou instanci konfiguračního registru
        /// </summary>
        /// <param name="pulseType">Hmotnost pulzu vodoměru</param>
        /// <param name="averageDurationPeriod">Doba periody zprůměrování.</param>
        /// <param name="flowThresholdDtUnit">Odpovídající jednotky průtoku - DT</param>
        /// <param name="flowDecimalPlaces">Počet desetinných míst průtoku</param>
        internal CfgWaterLeakEventThreshold(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units flowThresholdDtUnit, sbyte flowDecimalPlaces) : base(flowDecimalPlaces)
        {
            // These fields are assigned after the base constructor has run. If the base reads
            // PulseType, AverageDurationPeriod or FlowThresholdDtUnit during construction, it sees
            // only the defaults.
            _pulseType = pulseType;
            _averageDurationPeriod = averageDurationPeriod;
            _flowThresholdDtUnit = flowThresholdDtUnit;
        }


        /// <summary>
        /// Adresa registru
        /// </summary>
        public override byte Number
        {
            // Fixed register number for this device's water-leak threshold.
            get { return 170; }
        }
    }
}
