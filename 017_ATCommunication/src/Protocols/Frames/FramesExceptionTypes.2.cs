/*
 * Kinds of frame exception: encryption verification failed (0) or the AES key was null (1).
 */
namespace AT.Communication.Protocols.Frames
{
    public enum FramesExceptionTypes
    {
        InvalidEncryptionVerification=0,
        NullAesKeyError=1
    }
}
