/*
 * Level field inheriting everything from TheLevelBase except its field number, 81.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheLevelOfTheSignalSystemResonant2 : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 81;
            }
        }
    }
}
