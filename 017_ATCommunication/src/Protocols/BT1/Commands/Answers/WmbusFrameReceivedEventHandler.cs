/*
 * Callback signature taking one BT1 Frame and returning nothing.
 */
namespace AT.Communication.Protocols.BT1.Commands.Answers
{
    public delegate void WmbusFrameReceivedEventHandler(AT.Communication.Protocols.BT1.Frame frame);
}
