/*
 * Level field reusing TheLevelBase for its layout, set apart by field number 84.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheMinimumLevelOfTheSignalSystemResonant2 : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 84;
            }
        }
    }
}
