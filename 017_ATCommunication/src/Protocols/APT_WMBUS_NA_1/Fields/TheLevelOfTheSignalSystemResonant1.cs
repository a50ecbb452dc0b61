/*
 * Subclass of TheLevelBase that only picks the TheLevelOfTheSignalSystemResonant1 field number;
 * everything else is inherited.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Уровень сигнализированной системы резонанса 1
    /// </summary>
    public class TheLevelOfTheSignalSystemResonant1 : TheLevelBase
    {
        public override byte Number
        {
            get { return (byte)FieldsNumbers.TheLevelOfTheSignalSystemResonant1; }
        }
    }
}
