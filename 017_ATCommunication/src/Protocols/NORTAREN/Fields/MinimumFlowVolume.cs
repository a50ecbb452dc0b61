/*
 * Volume field with layout inherited from VolumeFieldBase, differing only in field number 11.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class MinimumFlowVolume : Bases.VolumeFieldBase
    {
        public override byte Number
        {
            get
            {
                return 11;
            }
        }
    }
}
