/*
 * Level field reusing TheLevelBase for its layout, set apart by field number 83.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheMinimumLevelOfTheSignalSystemResonant1 : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 83;
            }
        }
    }
}
