/*
 * Internal byte codes, visible only within this assembly, listed out of numeric order.
 */
namespace AT.Communication.Protocols.CerisDongle.Data
{
    internal enum WalkByCommandCodes : byte
    {
        HcaConfiguration = 0x16,

        MeshConfiguration = 0x15,

        RdoAndSynchronization = 0x0E
    }
}
