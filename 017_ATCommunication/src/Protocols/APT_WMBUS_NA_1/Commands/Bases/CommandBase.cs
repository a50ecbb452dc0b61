/*
 * Base for manufacturer-specific commands that parses the ten-byte header: byte 0 must equal the
 * command's CI field, byte 1 is the access number, and bytes 2 to 9 are the address.
 */
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases
{
	public abstract class CommandBase : ManufacturerSpecificAppDataBase
	{
		#region Construction

		protected CommandBase(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc, CiFieldTypes ciField)
			: base(cryptoEngine, cryptographicKey, address, acc, ciField)
		{
		}

		/// <summary>
		/// Used for instances that are filled by decoding; Address stays null and Acc stays 0 until
		/// OnDecodeHeader sets them.
		/// </summary>
		protected CommandBase(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, CiFieldTypes ciField)
			: base(cryptoEngine, cryptographicKey, null, 0, ciField)
		{
		}

		#endregion

		#region Protected & Private Methods

		protected override void OnDecodeHeader(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException(nameof(data));

			if (data.Length < 10)
				throw new ArgumentOutOfRangeException(nameof(data));

			// A frame with another CI field is rejected here rather than parsed with this
			// command's layout.
			if (data[0] != (byte)this.CiField)
				throw new ArgumentException("Invalid CiField", nameof(data));

			this.Acc = data[1];

			// A new Address object is created on every decode, so any address set earlier is
			// replaced, not updated.
			this.Address = new Address();
			this.Address.Decode(data.GetSubArray(2, 8));
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Offset 10 is the first byte after the header that OnDecodeHeader parses.
		/// </summary>
		protected override int EncryptionStartIndex => 10;

		#endregion
	}
}
