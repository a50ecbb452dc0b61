/*
 * Internal byte codes for three walk-by commands: 0x0E, 0x15 and 0x16.
 */
namespace AT.Communication.Protocols.CerisDongle.Data
{
    enum WalkByCommandCodes:byte
    {
        RdoAndSynchronization = 0x0E,
        MeshConfiguration = 0x15,
        HcaConfiguration = 0x16
    }
}
