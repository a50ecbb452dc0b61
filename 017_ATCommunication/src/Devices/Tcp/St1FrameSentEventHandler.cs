/*
 * Callback for a sent St1 frame, passed as frameReceived.
 */
using AT.Communication.Protocols.St1;

namespace AT.Communication.Devices.Tcp
{
	public delegate void St1FrameSentEventHandler(Frame frameReceived);
}
