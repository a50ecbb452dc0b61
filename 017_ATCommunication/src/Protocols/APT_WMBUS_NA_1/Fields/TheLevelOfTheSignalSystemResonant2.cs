/*
 * Subclass of TheLevelBase that only picks the TheLevelOfTheSignalSystemResonant2 field number;
 * everything else is inherited.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Уровень сигнализированной системы резонанса 2
    /// </summary>
    public class TheLevelOfTheSignalSystemResonant2 : TheLevelBase
    {
        public override byte Number
        {
            get { return (byte)FieldsNumbers.TheLevelOfTheSignalSystemResonant2; }
        }
    }
}
