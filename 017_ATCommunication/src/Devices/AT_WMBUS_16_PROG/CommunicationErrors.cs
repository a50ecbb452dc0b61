/*
 * Exchange result codes; the default value 0 is NoErrors.
 */
namespace AT.Communication.Devices.AT_WMBUS_16_PROG
{
	public enum CommunicationErrors
	{
		NoErrors,
		AckTimeout,
		NoAcknowledge,
		DataError,
		ExecutionError
	}
}
