/*
 * Byte codes for what started a transmission; codes 2 to 4 have no name and cast to unnamed
 * values.
 */
namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
	public enum TransmissionCause : byte
	{
		TriggeredByUknownEvent = 0,
		TriggeredByCommunicationTest = 1,
		TriggeredByTransmissionCock = 5,
		TriggeredByNfcCommand = 6,
		TriggeredByBootloader = 7,
		TreiggeredByFullReset = 8,
		TriggeredByEvent = 9,
		TriggeredByRegistryOwerflow = 10,
		TriggeredBySampleBuffer = 11
	}
}
