/*
 * Level field that takes its layout from TheLevelBase and sets field number 86.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheMaximumLevelOfTheSignalSystemResonant1 : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 86;
            }
        }
    }
}
