/*
 * Application data made of a CI byte, a ShortHeader and a parameter section. It is decoded from
 * data blocks via the base Decode path, or assembled from access number, status, configuration and
 * parameters. Encoding produces the CI byte, the header bytes and the appended parameters. The
 * virtual DecodeData and EncodeAndAppendData let subclasses take leading bytes off the data
 * section first.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
	public class ShortHeaderApplicationData : ApplicationDataBase
	{
		/// <summary>
		/// Typed view over the base property; reading it throws InvalidCastException if a header of
		/// another type was set.
		/// </summary>
		public new ShortHeader Header {
			get {
				return (ShortHeader)base.Header;
			}
			set {
				base.Header = value;
			}
		}

		public ShortHeaderApplicationData (CiFieldTypes ciField, DataBlock[] datablocks)
		{
			CiField = ciField;

			// During decoding, the first block's leading byte overrides the CI field set just
			// above.
			Decode (datablocks);
		}
		public ShortHeaderApplicationData (CiFieldTypes ciField, byte accessNumber, byte status, ConfigurationField configuration, ParametersCollection parameters)
		{			
			CiField = ciField;
			// This constructor does not decode, so the header is created here and filled from the
			// arguments.
			Header = (ShortHeader)GetHeader (ciField);

			Header.AccessNumber = accessNumber;
			Header.Status = status;
			Header.Configuration = configuration;
			Parameters = parameters;
		}

		protected ShortHeaderApplicationData () : base ()
		{

		}

		protected byte[] EncodeHeader ()
		{
			// CI byte first, then the header. HeaderBase.Encode only records errors, so they are
			// rethrown here.
			var applicationData = new byte[1 + Header.Lenght];

			applicationData [0] = (byte)CiField;

			Header.Encode (1, applicationData);
			
			if (Header.HasError) {
				throw Header.Exception;
			}

			return applicationData;
		}

		protected override void OnDecode (byte[] encodedData)
		{
			if (encodedData == null) {
				throw new ArgumentNullException ("encodedData");
			}

			// Parameters start right after the CI byte and header. With Header.Lenght 4 and 10
			// merged bytes, they are read from index 5 and are 5 bytes long.
			var pointer = Header.Lenght + 1;
			if (encodedData.Length > pointer) {

				DecodeData (encodedData, pointer, encodedData.Length - pointer);
			}
		}

		protected override byte[] OnEncode ()
		{
			var encoded = EncodeHeader ();
			
			// Passed by reference, so Parameters.Encode determines the final array returned.
			EncodeAndAppendData (ref encoded);
			
			return encoded;
		}

		/// <summary>
		/// The CI field is not used; every short-header variant gets a ShortHeader.
		/// </summary>
		protected override HeaderBase GetHeader (CiFieldTypes ciField)
		{
			return new ShortHeader ();
		}

		protected virtual void DecodeData (byte[] data, int startIndex, int size)
		{
			if (size <= 0) {
				return;
			}

			// Copies only when the section does not already span the whole array.
			if (startIndex != 0 || size != data.Length) {
				data = data.GetSubArray (startIndex, size);
			}

			Parameters = new ParametersCollection (data);

			// Rethrown so the calling decode path records the failure.
			if (Parameters.HasError) {
				throw Parameters.Error;
			}
		}

		protected virtual void EncodeAndAppendData (ref byte[] data)
		{
			if (Parameters == null) {
				return;
			}

			Parameters.Encode (ref data);

			if (Parameters.HasError) {
				throw Parameters.Error;
			}
		}
	}	
}
