/*
 * Bit 0x10 selects PaBoost; with that bit clear, the value is Rfo.
 */
namespace AT.Communication.Protocols.CerisDongle.Data
{
    public enum PaBoostRfo :byte
    {
        PaBoost = 0x10,
        Rfo = 0x00
    }
}
