/*
 * RF encoding codes numbered 1–4; 0 has no member.
 */
namespace AT.Communication.Protocols.CerisDongle.Data
{
    public enum RfDataEncoding : byte 
    {
        Manchester = 0x01,
        Whitening = 0x02,
        WhiteningIbm = 0x03,
        Wmbus = 0x04
    }
}
