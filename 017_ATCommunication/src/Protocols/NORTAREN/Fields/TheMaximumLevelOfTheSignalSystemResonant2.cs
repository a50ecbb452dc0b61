/*
 * Level field that takes its layout from TheLevelBase and sets field number 87.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheMaximumLevelOfTheSignalSystemResonant2 : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 87;
            }
        }
    }
}
