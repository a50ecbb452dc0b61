/*
 * Lists failures when talking to a terminal device, its database or required software.
 */
namespace Torroza.Terminals
{
    public enum CommunicationErrorTypes
    {
        DeviceDisconnected,
        DatabaseNotFound,
        DatabaseReadError,
        DatabaseWriteError,
        WmdcActiveSyncNotInstalled,
        SQLiteNotInstalled
    }
}
