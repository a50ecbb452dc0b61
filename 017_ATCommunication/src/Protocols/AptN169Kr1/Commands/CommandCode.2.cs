/*
 * Holds a single member, Konv2CmdReadDevices, whose value is -1.
 */
namespace AT.Communication.Protocols.AptN169Kr1.Commands
{
    public enum CommandCode : int
    {
       Konv2CmdReadDevices=-1,
    }
}
