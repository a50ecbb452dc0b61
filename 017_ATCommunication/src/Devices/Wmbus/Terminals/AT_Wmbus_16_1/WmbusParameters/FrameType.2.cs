/*
 * Frame kind with int codes: Listening is 0, Response is 1.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters
{
    public enum FrameType
    {
        Listening = 0,
        Response = 1
    }
}
