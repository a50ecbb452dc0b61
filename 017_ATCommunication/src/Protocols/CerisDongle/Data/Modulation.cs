/*
 * LoRa sets the top bit, 0x80; Fsk is zero and the default.
 */
namespace AT.Communication.Protocols.CerisDongle.Data
{
    public enum Modulation : byte
    {
        LoRa = 0x80,

        Fsk = 0x00
    }
}
