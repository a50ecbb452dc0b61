namespace AT.Communication.Protocols.St1
{
    /// <summary>
    /// Codes start at 1, so the default value 0 has no member.
    /// </summary>
    public enum CommandCode : int
    {
        ProtCmdWframe = 1, //!< packet for transmission
        ProtCmdPing = 2, //!< request PSOC version
        ProtCmdGetSoft = 3, //!< request session begin
        ProtCmdProgStart = 4, //!< programming start comand
        ProtCmdProgEnd = 5, //!< programming end command
        ProtCmdDiagnostic = 6,//!< performs device diagnostic
    }

    /// <summary>
    /// Values are not contiguous, so casting must not assume a continuous range; 0x01, 0x03 and
    /// 0x08 have no member.
    /// </summary>
    public enum ProtocolTypes : int
    {
        Gprs2Uart = 0x02,

        Tcp2Uart = 0x04,

        AtElvefenGsm01 = 0x05,

        Gprs2Uart3G = 0x06,

        AptGsmUt1 = 0x07,

        AptVerti2 = 0x09
    }
}
