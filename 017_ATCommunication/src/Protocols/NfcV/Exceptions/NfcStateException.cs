using System;

namespace AT.Communication.Protocols.NfcV.Exceptions
{
    /// <summary>
    /// Wyjątek mówiący o nieprawidłowym stanie komunikatora NFC
    /// </summary>
#if WINDOWS_DESKTOP
    [Serializable]
#endif
    public class NfcStateException : Exception
    {
        public NfcStateException(string msg)
            : base(msg)
        {

        }
    }
}
