/*
 * Unknown (-1) marks an unrecognised code; the one real command is CmdRead, 0x55.
 */
namespace AT.Communication.Protocols.CnRe5.Commands
{
   public enum CommandCode
    {
       Unknown=-1,
       CmdRead=0x55
    }
}
