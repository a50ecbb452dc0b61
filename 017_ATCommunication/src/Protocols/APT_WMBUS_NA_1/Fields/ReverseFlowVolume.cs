/*
 * Gives VolumeFieldBase the ReverseFlowVolume field number; everything else comes from the base
 * class.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Обратный поток объема
    /// </summary>
    public class ReverseFlowVolume : VolumeFieldBase
    {
        public override byte Number
        {
            get { return (byte)FieldsNumbers.ReverseFlowVolume; }
        }
    }
}
