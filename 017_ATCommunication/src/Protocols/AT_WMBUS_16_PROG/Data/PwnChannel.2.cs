/*
 * Channel numbers for PWM output: Engine is 0 and Elektromagnet is 1.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Data
{
    public enum PwnChannel : byte
    {
      Engine=0,
      Elektromagnet=1
    }
}
