/*
 * Protocol type identifiers. The values are not in sequence, and 0, 1, 3 and 8 have no member.
 */
namespace AT.Communication.Protocols.St1
{
    public enum ProtocolTypes
    {
        AtElvefenGsm01 = 5,
        Gprs2Uart=2,
        Gprs2Uart3G=6,
        AptGsmUt1 = 7,
        Tcp2Uart =4,
        AptVerti2 = 9
    }
}
