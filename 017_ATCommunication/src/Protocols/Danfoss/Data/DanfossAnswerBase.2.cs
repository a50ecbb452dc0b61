/*
 * Shared encoding for Danfoss answers: four bytes holding status, command code and Data, followed
 * by the Crc8 checksum that AppendCrc adds. Decoding checks that checksum over the whole buffer
 * and then reads status and Data back.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Danfoss.Data
{
	public abstract class DanfossAnswerBase : CommandDataResponse<CommandCodes, StatusCodes>
	{
		#region Public properties
		public Int16 Data { get; set; }
		#endregion

		#region Construtors
		protected DanfossAnswerBase(StatusCodes status)
		{
			StatusCode = status;
			Data = 0;
		}

		protected DanfossAnswerBase(StatusCodes status, Int16 data)
		{
			StatusCode = status;
			Data = data;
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

			// Byte 1, the command code, is not read back because each subclass fixes Code; Data
			// comes from bytes 2 and 3.
			StatusCode = (StatusCodes)encodedData[0];
			Data = encodedData.ToInt16(2, false);
		}

		protected override byte[] OnEncode()
		{
			var bytes = new[] { (byte)StatusCode, (byte)Code };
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
