/*
 * Callback signature that takes one received Frame and returns nothing.
 */
namespace AT.Communication.Protocols.BT1.Commands.Answers
{    
   public delegate void WmbusFrameReceivedEventHandler(AT.Communication.Protocols.Frames.Frame frame);
}
