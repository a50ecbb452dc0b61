using System;

namespace AT.Communication.Protocols.NfcV.Exceptions
{
    /// <summary>
    /// Wyjątek mówiący o nieprawidłowym rodzaju taga NFC
    /// </summary>
#if WINDOWS_DESKTOP
    [Serializable]
#endif
    public class WrongNfcTagException : Exception
    {
        public WrongNfcTagException()
            : base("Nieprawidłowy rodzaj taga Nfc")
        {

        }

        public WrongNfcTagException(string msg): base(msg)
        {
                
        }
    }
}
