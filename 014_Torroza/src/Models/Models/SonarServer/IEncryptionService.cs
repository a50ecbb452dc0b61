/*
 * Converts a string to bytes and back with a key and initialization vector that the caller
 * supplies.
 */
namespace Torroza.Models.Models.SonarServer
{
    public interface IEncryptionService
    {
        string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] key, byte[] iv);

        byte[] EncryptStringToBytes_Aes(string plainText, byte[] key, byte[] iv);
    }
}
