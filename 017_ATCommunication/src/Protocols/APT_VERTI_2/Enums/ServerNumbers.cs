/*
 * Server selector: 0 is primary, and backup is 1 by implicit increment.
 */
namespace AT.Communication.Protocols.APT_VERTI_2.Enums
{
    public enum ServerNumbers : byte
    {
        PrimaryServer = 0x00,
        BackupServer
    }
}
