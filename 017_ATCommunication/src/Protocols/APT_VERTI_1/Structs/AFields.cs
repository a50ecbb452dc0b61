/*
 * Identifies a wireless M-Bus device by manufacturer, serial number and device type, packed into
 * one 64-bit value that drives equality and hashing and can rebuild the fields.
 */
namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
	using System;
	using System.Linq;
	using Apt.Utils.Conversion;
	using Wmbus.Data;

	/// <summary>
	/// Wmbus device.
	/// </summary>
	public struct AFields
	{
		/// <summary>
		/// Packed value: manufacturer code in the top 16 bits, serial number from bit 16 up, device
		/// type in the low byte; built only on first use.
		/// </summary>
		private readonly Lazy<long> _compareValue;
		private readonly byte[] _aFieldSerialNumber;

		internal AFields( string mField, byte[] aFieldSerialNumber, byte aFieldDeviceType )
		{
			MField = mField;
			AFieldDeviceType = aFieldDeviceType;
			_aFieldSerialNumber = aFieldSerialNumber;
			// E.g. device type 0x07 and a serial read as 0x12345678 give (code << 48) +
			// 0x123456780000 + 0x07.
			_compareValue = new Lazy< long >(
				() => ( long )( ( ulong )Wmbus.Data.MField.GetCode( mField ) << 48 ) +
						( ( long )( aFieldSerialNumber != null
							? BitConverterExtension.ToInt32( aFieldSerialNumber, 0, Math.Min( aFieldSerialNumber.Length, 4 ), false )
							: 0 ) << 16 ) + aFieldDeviceType );
		}

		/// <summary>
		/// Reverses the packing; the Lazy returns the given value unchanged, so the rebuilt
		/// instance compares equal to its source.
		/// </summary>
		internal AFields( long hashCode )
		{
			MField = Wmbus.Data.MField.Decode( ( ushort )( hashCode >> 48 ) );
			AFieldDeviceType = ( byte )hashCode;
			_aFieldSerialNumber = BitConverterExtension.GetBytes( ( int )( hashCode >> 16 ), false );
			_compareValue = new Lazy< long >( () => hashCode );
		}

		/// <summary>
		/// Manufacturer id in three letter format.
		/// </summary>
		public string MField { get; }

		/// <summary>
		/// Device type.
		/// </summary>
		public byte AFieldDeviceType { get; }

		/// <summary>
		/// Serial number.
		/// </summary>
		public byte[] AFieldSerialNumber
		{
			// Returns a copy, so callers can't alter the stored bytes.
			get { return _aFieldSerialNumber?.ToArray(); }
		}

		internal bool Equals( AFields aFields )
		{
			return aFields._compareValue.Value == _compareValue.Value;
		}

		internal long GetHashCode()
		{
			// A default instance has no Lazy, so it hashes to 0.
			return _compareValue?.Value ?? 0;
		}
	}
}
