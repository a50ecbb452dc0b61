/*
 * Callback for a sent Net0 frame, passed as frameReceived.
 */
using AT.Communication.Protocols.Net0;

namespace AT.Communication.Devices.Tcp
{
	public delegate void Net0FrameSentEventHandler(Frame frameReceived);
}
