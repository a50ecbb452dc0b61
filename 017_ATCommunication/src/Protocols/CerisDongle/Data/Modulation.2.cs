/*
 * Bit 0x80 selects LoRa; with that bit clear, the value is Fsk.
 */
namespace AT.Communication.Protocols.CerisDongle.Data
{
    public enum Modulation : byte 
    {
        LoRa = 0x80,
        Fsk = 0x00
    }    
}
