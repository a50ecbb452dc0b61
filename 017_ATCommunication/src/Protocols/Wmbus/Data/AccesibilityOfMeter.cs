/*
 * Two-bit accessibility codes 0–3, running from unidirectional with no access window to unlimited
 * access.
 */
namespace AT.Communication.Protocols.Wmbus.Data
{
    public enum  AccesibilityOfMeter: byte 
    {
        UndirectionalMeterNoAccessWindow = 0x00,
        BidirectionalMeterNoAccessWindow = 0x01,
        AccessWindowOnlyOnce = 0x02,
        UnlimitedAccess = 0x03
    }
}
