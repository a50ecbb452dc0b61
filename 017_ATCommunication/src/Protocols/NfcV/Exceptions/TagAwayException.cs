using System;

namespace AT.Communication.Protocols.NfcV.Exceptions
{
    /// <summary>
    /// Wyjątek mówiący o zbyt wczesnej odległości tagu od anteny NFC
    /// </summary>
#if WINDOWS_DESKTOP
    [Serializable]
#endif        
    public class TagAwayException : Exception
    {
        public TagAwayException()
            : base("Tag is away")
        {

        }

        public TagAwayException(string msg)
            : base("Tag is away " + (msg ?? string.Empty))
        {

        }
    }
}
