/*
 * Names gas meter valve options, numbered 0 to 3 by implicit increment.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.GasMeters
{
    public enum ValveOptions
    {
        Close =0x00,
        OpenWithoutWaitingFoKeyPress ,
        WaitForKeyPressToOpen,
        ForceOpenWithoutKeyPressAndFlowControl
    }
}
