/*
 * Level field that takes its layout from TheLevelBase and sets field number 88.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheMaximumLevelOfTheSignalSystemResonant3 : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 88;
            }
        }
    }
}
