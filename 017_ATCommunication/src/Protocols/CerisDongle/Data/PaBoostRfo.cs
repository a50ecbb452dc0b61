/*
 * PaBoost sets bit 0x10; Rfo is zero and the default.
 */
namespace AT.Communication.Protocols.CerisDongle.Data
{
    public enum PaBoostRfo : byte
    {
        PaBoost = 0x10,

        Rfo = 0x00
    }
}
