/*
 * Not flags: WhiteningIbm, 3, equals Whitening OR Manchester yet is its own code.
 */
namespace AT.Communication.Protocols.CerisDongle.Data
{
    public enum RfDataEncoding : byte
    {
        Wmbus = 0x04,

        Whitening = 0x02,

        Manchester = 0x01,

        WhiteningIbm = 0x03
    }
}
