/*
 * Reasons a terminal is rejected: bad database structure or mismatched software version.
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
