/*
 * Operating mode codes 0 to 2; Wmbus is 0, the default.
 */
namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    public enum DeviceModes : byte
    {
        Wmbus = 0x00,
        Ceris = 0x01,
        CerisBootloader = 0x02
    }
}
