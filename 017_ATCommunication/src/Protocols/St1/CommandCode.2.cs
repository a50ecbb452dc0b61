/*
 * Protocol command codes 1–6, from frame write and ping through programming and diagnostics.
 */
namespace AT.Communication.Protocols.St1
{
   public enum CommandCode
    {
        ProtCmdWframe = 1,
        ProtCmdPing = 2,
        ProtCmdGetSoft = 3,
        ProtCmdProgStart = 4,
        ProtCmdProgEnd = 5,
        ProtCmdDiagnostic = 6
    }
}
