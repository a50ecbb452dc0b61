/*
 * Callback given a received St1 protocol frame.
 */
using Protocols_St1 = AT.Communication.Protocols.St1;

namespace AT.Communication.Devices.Tcp
{
	public delegate void St1FrameReceivedEventHandler(Protocols_St1.Frame frameReceived);
}
