using System;

namespace AT.Communication.Protocols.NfcV.Exceptions
{
    /// <summary>
    /// Wyjątek mówiący o przedwczesnym zerwaniu połączenia z tagiem 
    /// </summary>
#if WINDOWS_DESKTOP
    [Serializable]
#endif
    public class NfcBreakWaitingException : Exception
    {
        public NfcBreakWaitingException(string msg): base(msg)
        {
                
        }
    }
}
