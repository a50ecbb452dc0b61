/*
 * Two encoding selectors on separate bits, 0x40 and 0x20; no zero member.
 */
namespace AT.Communication.Protocols.CerisDongle.Data
{
    public enum DataEncoding : byte
    {
        Xtea = 0x40,

        Bj = 0x20
    }
}
