/*
 * Shared encoding for Danfoss requests: command code, Address and the two bytes of Data, followed
 * by a Crc8 checksum. Decoding checks the checksum over the whole buffer before it reads any
 * field.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Danfoss.Data
{
	public abstract class DanfossRequestBase : CommandDataRequest<CommandCodes>
	{
		#region Public properties
		public Byte Address { get; set; }
		public UInt16 Data { get; set; }
		#endregion

		#region Construtors
		protected DanfossRequestBase(byte address, UInt16 data)
		{
			Address = address;
			Data = data;
		}

		protected DanfossRequestBase()
		{
		}
		#endregion

		#region Protected overriden functions
		protected override void OnDecode(byte[] encodedData)
		{
			if (encodedData == null)
			{
				throw new ArgumentNullException("encodedData");
			}

			// check crc
			IChecksum crcAlgoritm = new Crc8();
			if (!crcAlgoritm.CheckCrc(encodedData))
			{
				throw new Exception("Invalid CRC");
			}

			// Byte 0 is not read back because the subclass fixes Code; Address is byte 1 and Data
			// is bytes 2 and 3.
			Address = encodedData[1];
			Data = encodedData.ToUInt16(2, false);
		}

		protected override byte[] OnEncode()
		{
			var bytes = new Byte[] {(byte) Code, Address};
			// Data fills bytes 2 and 3 in the order GetBytes returns them.
			var data = Data.GetBytes();

			//Save four bytes
			var encodedBytes = new Byte[4];
			bytes.CopyTo(encodedBytes, 0);
			Array.Copy(data, 0, encodedBytes, 2, 2);
			return new Crc8().AppendCrc(encodedBytes);
		}
		#endregion
	}
}
