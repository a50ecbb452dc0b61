/*
 * Carries the remote_terminal_access flag parsed from the server's JSON reply.
 */
namespace Torroza.Services
{
    public class GetRemoteTerminalAccessResponse
    {
        public bool remote_terminal_access { get; set; }
    }
}
