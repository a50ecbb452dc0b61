/*
 * Status bytes of APT_GSM_UT_1: 0x00 is Ok, errors count down one by one from 0xFF to 0xF0, and a
 * second group counts down from 0xC4 to 0xC0.
 */
namespace AT.Communication.Protocols.APT_GSM_UT_1
{
    public enum StatusCodes : byte
    {
            Ok = 0x00,
            ReceivingTimeout = 0xFF,
            NotLoggedIntoDevice = 0xFE,
            InvalidPassword = 0xFD,
            InvalidRegister = 0xFC,
            TooFewBytes = 0xFB,
            TooMuchRegsToRead = 0xFA,
            TooMuchBytesToSend = 0xF9,
            TooFewBytesToWrite = 0xF8,
            TooMuchBytesToWrite = 0xF7,
            InvalidValue = 0xF6,
            OldPasswordNotEntered = 0xF5,
            GsmBusy = 0xF4,
            GsmDisabled = 0xF3,
            NoExtPowerSupply = 0xF2,
            CmdNotAllowed = 0xF1,
            PermissionDenied = 0xF0,
            /// <summary>
            /// Codes from 0xC5 to 0xEF have no member.
            /// </summary>
            VerifyError = 0xC4,
            PageIsWriteProtected = 0xC3,
            CantErasePage = 0xC2,
            WirelessBootloaderEnabled = 0xC1,
            SerialBootloaderEnabled = 0xC0
     }
}
