/*
 * Volume field whose layout comes from VolumeFieldBase; it only sets field number 12.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class MaximumFlowValue : Bases.VolumeFieldBase
    {
        public override byte Number
        {
            get
            {
                return 12;
            }
        }
    }
}
