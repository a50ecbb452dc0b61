/*
 * Device mode bytes 0 to 3, consecutive.
 */
namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    public enum DeviceModes : byte
    {
        Wmbus = 0x00,
        Ceris = 0x01,
        CerisBootloader = 0x02,
        AptWmbusNa1BootLoader = 0x03
    }
}
