/*
 * Names T1 frame profile codes 0x20 to 0x28; each encrypted profile is its plain profile plus 1.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums
{
    public enum T1FrameProfiles
    {
        Melmerel              = 0x20,
        Ceris                   = 0x21,
        Metra                   = 0x27,
        MetraEncrypted          = 0x28,
        Ulteria                 = 0x25,
        UlteriaEncrypted        = 0x26,
    }
}
