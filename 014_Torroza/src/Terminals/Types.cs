/*
 * Kinds of terminal, where NoTerminal comes first and so is the default zero.
 */
namespace Torroza.Terminals
{
    public enum Types
    {
        NoTerminal,
        WindowsMobile6,
        Android,
        Remote,
        SonarMobile1
    }
}
