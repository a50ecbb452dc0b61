namespace AT.Communication.Protocols.CnRe5.Commands
{
    /// <summary>
    /// Unknown is -1 and CmdRead is 0x55, so the default value 0 has no name.
    /// </summary>
    public enum CommandCode : int
    {
        /// <summary>
        /// Unknown command.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Read command 
        /// </summary>
        CmdRead = 0x55
    }
}
