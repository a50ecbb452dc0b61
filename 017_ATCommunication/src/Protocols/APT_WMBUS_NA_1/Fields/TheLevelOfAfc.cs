/*
 * Gives TheLevelBase the TheLevelOfAfc field number; all other behaviour comes from that base.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Уровень AFC
    /// </summary>
    public class TheLevelOfAfc : TheLevelBase
    {
        public override byte Number
        {
            get { return (byte)FieldsNumbers.TheLevelOfAfc; }
        }
    }
}
