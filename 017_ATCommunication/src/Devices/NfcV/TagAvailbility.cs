/*
 * Outcomes of looking for an NFC tag, from no adapter to a discovered tag.
 */
namespace AT.Communication.Devices.NfcV
{
	public enum TagAvailbility
	{
		NoNfcAdapter,
		NoTag,
		InvalidTag,
		Discovered,
		OtherTag,
	}
}
