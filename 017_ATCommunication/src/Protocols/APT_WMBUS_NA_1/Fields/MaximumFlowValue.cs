using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Величина максимального расхода
    /// </summary>
    public class MaximumFlowValue : VolumeFieldBase
    {
        /// <summary>
        /// Only the field number is set here; length, rights and conversion come from
        /// VolumeFieldBase.
        /// </summary>
        public override byte Number
        {
            get { return (byte)FieldsNumbers.MaximumFlowValue; }
        }
    }
}
