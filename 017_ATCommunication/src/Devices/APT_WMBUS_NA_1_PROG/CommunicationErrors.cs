/*
 * Exchange result codes, with NoErrors as the default zero.
 */
namespace AT.Communication.Devices.APT_WMBUS_NA_1_PROG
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
