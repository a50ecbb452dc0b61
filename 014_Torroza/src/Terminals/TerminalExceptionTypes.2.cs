/*
 * Lists the reasons a TerminalException can carry.
 */
namespace Torroza.Terminals
{
    public enum TerminalExceptionTypes
    {
        InvalidDatabaseStructure,
        TerminalSoftwareTooOld,
        TerminalSoftwareIsGreater
    }
}
