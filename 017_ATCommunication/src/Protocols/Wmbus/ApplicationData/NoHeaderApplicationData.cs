/*
 * Application data consisting of a CI byte, a NoHeader and a parameter section. It is decoded from
 * blocks through the base Decode path, or built from a CI field and parameters. Encoding writes
 * the CI byte and header bytes into one array and appends the encoded parameters to it.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
	public  class NoHeaderApplicationData: ApplicationDataBase
	{
		public NoHeaderApplicationData (CiFieldTypes ciField, DataBlock[] datablocks)
		{
			CiField = ciField;
			Decode (datablocks);
		}
		public NoHeaderApplicationData (CiFieldTypes ciField, ParametersCollection parameters)
		{			
			CiField = ciField;
			Parameters = parameters;
			// Created here so that Header.Lenght is available to OnEncode; on the decode path the
			// base Decode sets it instead.
			Header = GetHeader (ciField);
		}

		protected override void OnDecode (byte[] encodedData)
		{
			// Skips the CI byte and any header bytes; only bytes beyond them are parsed as
			// parameters.
			var pointer = Header.Lenght + 1;

			if (encodedData.Length > pointer) {

				DecodeData (encodedData, pointer, encodedData.Length - pointer);
			}
		}

		protected override byte[] OnEncode ()
		{
			var applicationData = new byte[1 + Header.Lenght];
			applicationData [0] = (byte)CiField;

			// The array has exactly 1 + Lenght bytes, so the header's own bounds check passes.
			Header.Encode (1, applicationData);
			
			if (Header.HasError) {
				throw Header.Exception;
			}
			// Parameters are optional; without them, the encoding is only the CI byte and header.
			if (Parameters != null) {
				Parameters.Encode (ref applicationData);
				if (Parameters.HasError) {
					throw Parameters.Error;
				}
			}

			return applicationData;
		}

		protected override HeaderBase GetHeader (CiFieldTypes ciField)
		{
			return new NoHeader ();
		}

		protected virtual void DecodeData (byte[] data, int startIndex, int size)
		{
			if (size <= 0) {
				return;
			}

			// Copies only when the section is a slice of the input.
			if (startIndex != 0 || size != data.Length) {
				data = data.GetSubArray (startIndex, size);
			}

			Parameters = new ParametersCollection (data);

			if (Parameters.HasError) {
				throw Parameters.Error;
			}
		}
	}	
}
