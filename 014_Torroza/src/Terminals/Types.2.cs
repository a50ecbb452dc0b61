/*
 * Lists the terminal kinds; EmptyTerminal reports NoTerminal.
 */
namespace Torroza.Terminals
{
    public enum Types { NoTerminal, WindowsMobile6, Android }
}
