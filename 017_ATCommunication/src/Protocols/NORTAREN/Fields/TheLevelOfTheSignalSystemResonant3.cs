/*
 * Level field inheriting everything from TheLevelBase except its field number, 82.
 */
namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TheLevelOfTheSignalSystemResonant3 : Bases.TheLevelBase
    {
        public override byte Number
        {
            get
            {
                return 82;
            }
        }
    }
}
