/*
 * Converts a request that writes several signed 16-bit registers to and from its frame. Encoding
 * writes the slave id, command code, first address, register count and byte count, then two bytes
 * per register, and appends a CRC. Decoding checks the CRC, takes the register count into Value
 * and reads twice that many bytes from offset 7 into RegistersData.
 */
using System;
using System.Collections.Generic;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.Modbus.Rtu.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Requests
{
	public class ModPresetMultipleRegisters : ModWriteInt16RequestBase
	{
		protected Byte NumberOfBytes { get; set; }

		public List<Int16> RegistersData { get; set; }

		public ModPresetMultipleRegisters(Byte slaveId, UInt16 firstRegisterDataAddress, List<Int16> registerData)
		{
			SlaveId = slaveId;
			DataAddress = firstRegisterDataAddress;
			RegistersData = registerData;
		}

		public ModPresetMultipleRegisters()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModPresentMultipleRegisters; }
		}

		public override ActionType ActionType
		{
			get { return ActionType.WriteMultiple; }
		}

		/// <summary>
		/// Copies each register's two bytes, in list order, into a buffer of the given length. The
		/// caller sizes that buffer to exactly twice the count.
		/// </summary>
		private Byte[] GetBytesFromRegisterData(List<Int16> registerData, Int32 lenght)
		{
			Byte[] bytes = new Byte[lenght];

			int counter = 0;
			for (Int32 index = 0; index < registerData.Count; index++)
			{
				Array.Copy(BitConverterExtension.GetBytes(registerData[index]), 0, bytes, counter, 2);
				counter += 2;
			}

			return bytes;
		}

		/// <summary>
		/// Splits the data into consecutive byte pairs and converts each pair to an Int16. Integer
		/// division drops an odd trailing byte.
		/// </summary>
		private List<Int16> GetRegisterDataBytesFromBytes(Byte[] data)
		{
			List<Int16> registerData = new List<Int16>();

			var size = data.Length / 2;
			int counter = 0;
			for (Int32 index = 0; index < size; index++)
			{
				var bytes = data.GetSubArray(counter, 2);
				registerData.Add(BitConverterExtension.ToInt16(bytes, 0, false));
				counter += 2;
			}

			if (registerData.Count != size)
				throw new Exception("Decode incorrect");

			return registerData;
		}

		protected override void OnDecode(byte[] encodedData)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");

			if (!new Crc16Modbus().CheckCrc(encodedData))
				throw new Exception("Invalid CRC");

			SlaveId = encodedData[0];
			DataAddress = BitConverterExtension.ToUInt16(encodedData, 2, false);
			Value = BitConverterExtension.ToInt16(encodedData, 4, false);
			// Example: a count of 3 means 6 data bytes, starting right after the byte-count field
			// at offset 6.
			NumberOfBytes = (Byte)(2 * Value);
			RegistersData = GetRegisterDataBytesFromBytes(encodedData.GetSubArray(7, NumberOfBytes));
		}

		protected override Byte[] OnEncode()
		{
			var calculatedNumberOfBytes = RegistersData.Count * 2;
			var encodedData = new Byte[7 + calculatedNumberOfBytes];
			encodedData[0] = SlaveId;
			encodedData[1] = (Byte)Code;

			var address = BitConverterExtension.GetBytes(DataAddress);
			var numOfRegisters = BitConverterExtension.GetBytes((Int16)RegistersData.Count);

			Array.Copy(address, 0, encodedData, 2, 2);
			Array.Copy(numOfRegisters, 0, encodedData, 4, 2);

			// The count is stored as a single byte, so above 127 registers this field wraps while
			// the data still holds every register.
			encodedData[6] = (Byte)calculatedNumberOfBytes;

			var registerData = GetBytesFromRegisterData(RegistersData, calculatedNumberOfBytes);
			Array.Copy(registerData, 0, encodedData, 7, calculatedNumberOfBytes);

			return new Crc16Modbus().AppendCrc(encodedData);
		}
	}
}
