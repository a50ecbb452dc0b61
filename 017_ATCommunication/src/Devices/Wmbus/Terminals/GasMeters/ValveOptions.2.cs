/*
 * Valve actions coded 0 to 3 by declaration order; Close is 0.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.GasMeters
{
    public enum ValveOptions
    {
        Close,
        OpenWithoutWaitingFoKeyPress,
        WaitForKeyPressToOpen,
        ForceOpenWithoutKeyPressAndFlowControl,
    }
}
