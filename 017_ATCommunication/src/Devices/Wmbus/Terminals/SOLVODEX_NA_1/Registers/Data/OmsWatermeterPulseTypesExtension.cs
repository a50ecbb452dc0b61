using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Decimal places of a value shown in the given unit for a meter of this pulse type, as the
    /// flow events ask for them. A flow per hour is rounded like the volume of its unit: litres
    /// per hour like litres, cubic metres per hour like cubic metres.
    /// </summary>
    internal static class OmsWatermeterPulseTypesExtension
    {
        internal static sbyte GetDecimalPlaces(this OmsWatermeterPulseTypes pulseType, Units unit)
        {
            switch (unit)
            {
                case Units.LperH:
                    unit = Units.L;
                    break;
                case Units.M3perH:
                    unit = Units.M3;
                    break;
            }
            return RoundExtension.GetDecimalPlaces((WaterMeterPulseTypes)pulseType, unit);
        }
    }
}
