using System;

namespace AT.Communication.Protocols.NfcV.Exceptions
{
    /// <summary>
    /// Wyjątek mówiący o złym formacie odpowiedzi taga
    /// </summary>
#if WINDOWS_DESKTOP
    [Serializable]
#endif
    public class WrongTagResponseException : Exception
    {
        public WrongTagResponseException(string msg)
            : base(msg)
        {

        }

    }
}
