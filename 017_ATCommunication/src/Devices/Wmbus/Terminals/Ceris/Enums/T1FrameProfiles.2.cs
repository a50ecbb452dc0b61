/*
 * Profile codes; each encrypted variant is its plain code plus one, as Metra 0x27 and
 * MetraEncrypted 0x28.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums
{
    public enum T1FrameProfiles
    {
        Melmerel = 0x20,
        Ceris = 0x21,
        Metra = 0x27,
        MetraEncrypted = 0x28,
        Ulteria = 0x25,
        UlteriaEncrypted = 0x26
    }
}
