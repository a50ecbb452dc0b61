/*
 * Volume field taking its layout from VolumeFieldBase, only setting field number 14.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class ReverseFlowVolume : Bases.VolumeFieldBase
    {
        public override byte Number
        {
            get
            {
                return 14;
            }
        }
    }
}
