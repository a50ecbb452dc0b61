/*
 * Tells a listening frame (0) from a response frame (1).
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters
{
    public enum FrameType
    {
        Listening = 0x00,
        Response = 0x01
    }
}
