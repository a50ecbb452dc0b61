/*
 * Level field built on TheLevelBase, differing only in field number 89.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheLevelOfRssi : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 89;
            }
        }
    }
}
