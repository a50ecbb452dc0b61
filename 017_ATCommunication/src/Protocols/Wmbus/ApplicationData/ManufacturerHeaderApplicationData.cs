/*
 * Application data kept as opaque bytes. After the base reads the CI byte and a NoHeader, the
 * whole merged block data, CI byte included, is stored unparsed and returned as the encoding.
 */
using System;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
	public class ManufacturerHeaderApplicationData : ApplicationDataBase
	{
		public byte[] ManufacturerData {
			get ;
			private set ;
		}

		public ManufacturerHeaderApplicationData (CiFieldTypes ciField, DataBlock[] dataBlocks)
		{
			CiField = ciField;
			Decode (dataBlocks);
		}

		public ManufacturerHeaderApplicationData () : base ()
		{

		}
		
		protected override void OnDecode (byte[] encodedData)
		{
			ManufacturerData = encodedData;
		}

		protected override byte[] OnEncode ()
		{
			// Without stored data, the encoding is just the CI byte.
			if (ManufacturerData == null) {
				return new byte[]{(byte)CiField};
			}

			// The stored bytes are returned as the complete encoding, so they must begin with the
			// CI byte.
			if (ManufacturerData [0] != (byte)CiField) {
				throw new Exception ("ManufacturerData incompatible with CiField");
			}

			return ManufacturerData;
		}

		protected override HeaderBase GetHeader (CiFieldTypes ciField)
		{
			return new NoHeader ();
		}
	}	
}
