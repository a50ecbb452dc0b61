/*
 * Level field reusing TheLevelBase for its layout, set apart by field number 85.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheMinimumLevelOfTheSignalSystemResonant3 : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 85;
            }
        }
    }
}
