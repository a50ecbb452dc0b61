/*
 * Single member, -1, which differs from the default value 0.
 */
namespace AT.Communication.Protocols.AptN169Kr1.Commands
{
    public enum CommandCode : int
    {
        Konv2CmdReadDevices = -1
    }
}
