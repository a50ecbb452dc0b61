/*
 * Holds one block of a frame as application bytes, optionally followed by a two-byte CRC computed
 * by the TCrc type. Decoding verifies the CRC and strips it; encoding appends it. GetEncodedData
 * returns either form, however the block itself is configured.
 */
using System;
using AT.Communication.Protocols.EncodedData;
using Apt.Utils.Conversion;
using AT.Checksum;
using Apt.Utils.Checksum;

namespace AT.Communication.Protocols.Wmbus.DataLinkLayer
{
	public class DataBlockBase<TCrc> : EncodedDataBase where TCrc : ICrc, new()
	{
		protected internal bool HasCrc { get; internal set; }

		public byte[] ApplicationData {
			get ;
			protected set ;
		}

		public DataBlockBase (bool hasCrc)
		{
			HasCrc = hasCrc;
		}

		public DataBlockBase (byte[] applicationData, bool hasCrc)
		{
			ApplicationData = applicationData;
			HasCrc = hasCrc;
		}

		protected override void OnDecode (byte[] encodedData)
		{
			if (encodedData == null) {
				throw new NullReferenceException ("encoded data can`t be null");
			}

			if (HasCrc) {
				// The check runs over the whole input, CRC included; afterwards only the final two
				// bytes are cut off.
				if (!new TCrc().CheckCrc (encodedData)) {
					throw new Exception ("Invalid checksum");
				}
				ApplicationData = encodedData.GetSubArray (0, encodedData.Length - 2);
				return;
			}
			
			ApplicationData = encodedData;
		}

		/// <summary>
		/// Four cases. When a CRC is requested, a CRC block returns its EncodedData (encoded on
		/// first use) and a plain block gets a CRC computed on the spot. When no CRC is requested,
		/// a CRC block returns ApplicationData and a plain block returns its EncodedData, encoded
		/// on first use.
		/// </summary>
		public byte[] GetEncodedData(bool withCrc)
		{
			if (withCrc) {

				if (HasCrc) {
					if(EncodedData == null) Encode();
					return EncodedData;
				} else {
					return new TCrc().AppendCrc (ApplicationData);
				}

			} else {

				if(HasCrc)
				{
					return ApplicationData;
				}else{

					if(EncodedData == null) Encode();
					return EncodedData;
				}
			}
		}

		protected override byte[] OnEncode ()
		{
			// Encoding needs application bytes, so a block built with only the CRC flag cannot be
			// encoded until they are set.
			if (ApplicationData == null) {
				throw new NullReferenceException ("ApplicationData data can`t be null");
			}

			if (HasCrc) {
				var crc = new TCrc ();
				return crc.AppendCrc (ApplicationData);
			}

			return ApplicationData;
		}
	}	
}
