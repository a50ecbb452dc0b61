/*
 * Represents a three-byte acknowledgement answer: CI field, access number, and a byte whose top
 * five bits hold error flags. Decoding and encoding both mask that byte with 0xF8, so its low
 * three bits are dropped.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.Wmbus.Data;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers
{
	public class Ack : AnswerBase
	{
		#region Public Properties

		public ErrorCodes ErrorFlags { get; private set; }

		#endregion

		#region Construction

		public Ack()
			: base(null, null, null, 0, CiFieldTypes.ManufacturerSpecyfic_0xAA)
		{
		}

		#endregion

		#region Protected & Private Methods

		protected override void OnDecodeDecryptedData(byte[] encodedData)
		{
			if (encodedData.Length < 3)
				throw new ArgumentOutOfRangeException(nameof(encodedData));

			this.ErrorFlags = (ErrorCodes)(encodedData[2] & 0xF8);
		}

		protected override byte[] OnEncodeWithoutEncryption()
		{
			return new[]
			{
				(byte)this.CiField,
				this.Acc,

				(byte)((byte)this.ErrorFlags & 0xF8)
			};
		}

		/// <summary>
		/// No check bytes are verified here, so any decrypted data is accepted.
		/// </summary>
		protected override void VerifyDecryption(byte[] decryptedData)
		{
		}

		#endregion
	}
}
