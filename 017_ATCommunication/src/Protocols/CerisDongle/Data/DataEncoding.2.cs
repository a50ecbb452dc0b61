/*
 * Encoding selectors as the single bits 0x40 (Xtea) and 0x20 (Bj).
 */
namespace AT.Communication.Protocols.CerisDongle.Data
{
    public enum DataEncoding : byte 
    {
        Xtea = 0x40,
        Bj = 0x20
    }    
}
