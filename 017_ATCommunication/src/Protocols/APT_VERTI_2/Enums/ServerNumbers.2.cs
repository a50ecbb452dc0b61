/*
 * Server slot codes: primary is 0x00, backup 0x01.
 */
namespace AT.Communication.Protocols.APT_VERTI_2.Enums
{
    public enum ServerNumbers : byte
    {
        PrimaryServer = 0x00,
        BackupServer = 0x01,
    }
}
