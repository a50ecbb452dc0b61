/*
 * Represents an absent header: its length is zero, so decoding and encoding touch no bytes.
 */
namespace AT.Communication.Protocols.Wmbus.ApplicationData.Headers
{
	public class NoHeader : HeaderBase
	{
		public override int Lenght => 0;

		protected override void OnDecode(int index, byte[] encodedDataSource)
		{

		}

		protected override void OnEncode(int index, byte[] encodedDataDestination)
		{
		}
	}
}
