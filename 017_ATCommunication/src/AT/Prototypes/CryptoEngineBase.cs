/*
 * Defines symmetric encrypt and decrypt operations that take a key and an IV.
 */
namespace AT.Prototypes
{
    public abstract class CryptoEngineBase
    {
        public abstract byte[] Encrypt(byte[] data, byte[] key, byte[] iv);

        public abstract byte[] Decrypt(byte[] data, byte[] key, byte[] iv);
    }
}
