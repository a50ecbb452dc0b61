/*
 * Application data made of a CI byte, a LongHeader and a parameter section. It is either decoded
 * from data blocks through the base Decode path, or built from header field values and parameters.
 * Encoding writes the CI byte, then the header bytes, then the encoded parameters. DecodeData and
 * EncodeAndAppendData are virtual so subclasses can take leading bytes off the data section before
 * parameters are parsed.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
	public class LongHeaderApplicationData : ApplicationDataBase
	{
		/// <summary>
		/// Typed view over the base property; reading it throws InvalidCastException if a header of
		/// another type was set.
		/// </summary>
		public new LongHeader Header {
			get {
				return (LongHeader)base.Header;
			}
			set {
				base.Header = value;
			}
		}

		public LongHeaderApplicationData (CiFieldTypes ciField, DataBlock[] datablocks)
		{
			CiField = ciField;
			// The CI field given here is replaced by the first byte of the first block during
			// decoding.
			Decode (datablocks);
		}

		public LongHeaderApplicationData (CiFieldTypes ciField, byte[]aField, byte hw, byte sw, string mField, byte acc, byte sts, ConfigurationField configuration, ParametersCollection parameters)
		{			
			if (aField == null) {
				throw new ArgumentNullException ("aField");
			}
			CiField = ciField;
			// Created here because this constructor skips the decode path; every header field
			// comes from the arguments.
			Header = (LongHeader)GetHeader (ciField);
			Header.Manufacturer = mField;
			Header.IdentyficationNumber = aField;
			Header.MeterType = (MeterTypes)hw;
			Header.Sw = sw;
			Header.AccessNumber = acc;
			Header.Status = sts;
			Header.Configuration = configuration;
			Parameters = parameters;
		}

		protected LongHeaderApplicationData () : base ()
		{

		}

		protected byte[] EncodeHeader ()
		{
			// One byte for the CI field followed by the header bytes. Header errors are rethrown
			// because HeaderBase.Encode only records them.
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

			// Skips the CI byte and the header. If Header.Lenght were 12 and 20 bytes were merged,
			// parameters would be read from index 13 and be 7 bytes long; with 13 bytes or fewer
			// nothing is parsed.
			var pointer = Header.Lenght + 1;
			if (encodedData.Length > pointer) {

				DecodeData (encodedData, pointer, encodedData.Length - pointer);
			}
		}

		protected override byte[] OnEncode ()
		{
			var encoded = EncodeHeader ();

			// The array is passed by reference, so the array returned is whatever
			// Parameters.Encode leaves in it.
			EncodeAndAppendData (ref encoded);
			
			return encoded;
		}

		/// <summary>
		/// The CI field is not used; every long-header variant gets a LongHeader.
		/// </summary>
		protected override HeaderBase GetHeader (CiFieldTypes ciField)
		{
			return new LongHeader ();
		}

		protected virtual void DecodeData (byte[] data, int startIndex, int size)
		{
			if (size <= 0) {
				return;
			}

			// Copies only when the section is a slice, so the collection receives exactly the data
			// section.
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
