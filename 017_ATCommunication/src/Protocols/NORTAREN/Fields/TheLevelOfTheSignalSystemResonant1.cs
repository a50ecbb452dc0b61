/*
 * Level field inheriting everything from TheLevelBase except its field number, 80.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheLevelOfTheSignalSystemResonant1 : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 80;
            }
        }
    }
}
