/*
 * Overrides only Number, returning the TheMinimumLevelOfTheSignalSystemResonant2 value, and takes
 * every other member from TheLevelBase.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Минимальный уровень сигнализированной системы резонанса 2
    /// </summary>
    public class TheMinimumLevelOfTheSignalSystemResonant2 : TheLevelBase
    {
        public override byte Number
        {
            get { return (byte)FieldsNumbers.TheMinimumLevelOfTheSignalSystemResonant2; }
        }
    }
}
