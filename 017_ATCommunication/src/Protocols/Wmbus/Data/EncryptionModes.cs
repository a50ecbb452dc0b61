/*
 * Encryption modes by number: 0 is none, 2–3 are DES CBC and 4–5 are AES CBC; 1 has no member.
 */
namespace AT.Communication.Protocols.Wmbus.Data
{
    public enum EncryptionModes
    {
        NoEncryption=0,
        DesCbc = 2,
        DesCbcZmienny = 3,
        AesCbcIv = 4,
        AesCbcVZmienny = 5,
    }
}
