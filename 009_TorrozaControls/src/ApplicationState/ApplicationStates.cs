/*
 * Two application states: waiting for an operation, or running one.
 */
namespace Torroza.Controls.ApplicationState
{
    public enum ApplicationStates { WaitingForOperation, Running }
}
