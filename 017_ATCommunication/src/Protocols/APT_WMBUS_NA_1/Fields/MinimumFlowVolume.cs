/*
 * Ties VolumeFieldBase to the MinimumFlowVolume field number; all other behaviour is inherited
 * from that base.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Объем минимального расхода
    /// </summary>
    public class MinimumFlowVolume : VolumeFieldBase
    {
        public override byte Number
        {
            get { return (byte)FieldsNumbers.MinimumFlowVolume; }
        }
    }
}
