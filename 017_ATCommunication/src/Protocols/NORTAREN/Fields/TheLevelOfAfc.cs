/*
 * Level field using the TheLevelBase layout, distinguished only by field number 90.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheLevelOfAfc : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 90;
            }
        }
    }
}
