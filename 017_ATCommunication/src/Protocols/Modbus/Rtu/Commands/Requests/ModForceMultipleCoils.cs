/*
 * Converts a request that sets a run of coils to and from its frame, turning coil number/state
 * pairs into a packed bit mask and back. Encoding validates and sorts the pairs, which also sets
 * DataAddress. It then writes the header, coil count, byte count and mask, and appends a CRC.
 * Decoding checks the CRC and rebuilds one pair per coil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.Modbus.Rtu.Data;
using Apt.Utils.Conversion;
using Math = System.Math;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands.Requests
{
	public class ModForceMultipleCoils : ModReadWriteRequestBase
	{
		public List<CoilBitPair> CoilsData { get; set; }

		private UInt16 NumberOfCoils
		{
			get { return Value; }
			set { Value = value; }
		}

		private Byte NumberOfBytes { get; set; }

		public ModForceMultipleCoils(Byte slaveId, UInt16 firstCoilDataAddress, List<CoilBitPair> coilsData)
		{
			SlaveId = slaveId;
			DataAddress = firstCoilDataAddress;
			CoilsData = coilsData;
		}

		public ModForceMultipleCoils()
		{
		}

		public override CommandCodes Code
		{
			get { return CommandCodes.ModForceMultipleCoils; }
		}

		public override ActionType ActionType
		{
			get { return ActionType.WriteMultiple; }
		}

		/// <summary>
		/// Packs states LSB-first: list position i goes to byte i/8, bit i%8. The second argument
		/// is a byte count, not a coil count. Example: for 10 coils with positions 0 and 9 on, the
		/// bytes are 0x01 and 0x02.
		/// </summary>
		private Byte[] GetBitMaskFromCoilsData(List<CoilBitPair> coilsData, Byte numberOfCoilsToWrite)
		{
			Byte[] bitMask = new Byte[numberOfCoilsToWrite];

			for (Int32 index = 0; index < coilsData.Count; index++)
			{
				if (coilsData[index].IsOn)
				{
					bitMask[index / 8] |= (Byte)(1 << (index % 8));
				}
			}

			return bitMask;
		}

		/// <summary>
		/// The inverse of the packing. Coil i reads bit i%8 of byte i/8 and gets address
		/// startAddress + i, so pad bits past numberOfCoils are ignored.
		/// </summary>
		private List<CoilBitPair> GetCoilsDataFromCoilsDataBitMask(Byte[] bitMask, UInt16 startAddress, UInt16 numberOfCoils)
		{
			List<CoilBitPair> coilsData = new List<CoilBitPair>();

			for (Int32 index = 0; index < numberOfCoils; index++)
			{
				var maskByte = bitMask[index / 8];
				var coilBit = (Byte)(1 << (index % 8));

				if ((maskByte & coilBit) > 0)
				{
					coilsData.Add(new CoilBitPair((UInt16)(startAddress + index), true));
				}
				else
				{
					coilsData.Add(new CoilBitPair((UInt16)(startAddress + index), false));
				}
			}

			return coilsData;
		}

		/// <summary>
		/// Throws on a null list or on any repeated coil number, and returns false when the sorted
		/// numbers leave a gap. As a side effect it replaces CoilsData with the sorted copy and
		/// sets DataAddress to the lowest number. Example: coils 7, 5, 6 pass with DataAddress 5.
		/// </summary>
		private bool IsCoildDataValid(List<CoilBitPair> coilsData)
		{
			if (coilsData == null)
				throw new ArgumentNullException("coilsData");

			foreach (var coilBitPair in coilsData)
			{
				if (coilsData.Count(x => x.CoilNumber == coilBitPair.CoilNumber) != 1)
					throw new Exception("Values are duplicated");
			}

			CoilsData = coilsData.OrderBy(x => x.CoilNumber).ToList();
			var firstAdress = CoilsData[0].CoilNumber;

			if (CoilsData[CoilsData.Count - 1].CoilNumber - firstAdress != CoilsData.Count - 1)
				return false;

			DataAddress = firstAdress;

			return true;
		}

		protected override void OnDecode(byte[] encodedData)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");

			if (!new Crc16Modbus().CheckCrc(encodedData))
				throw new Exception("Invalid CRC");

			SlaveId = encodedData[0];
			DataAddress = BitConverterExtension.ToUInt16(encodedData, 2, false);
			NumberOfCoils = BitConverterExtension.ToUInt16(encodedData, 4, false);
			NumberOfBytes = encodedData[6];
			CoilsData = GetCoilsDataFromCoilsDataBitMask(encodedData.GetSubArray(7, NumberOfBytes), DataAddress, NumberOfCoils);
		}

		protected override Byte[] OnEncode()
		{
			if (!IsCoildDataValid(CoilsData))
				throw new Exception("Invalid CoilsData");

			// One byte for every eight coils, rounded up: 10 coils need 2 bytes.
			var numOfBytes = (Byte)Math.Ceiling((CoilsData.Count / 8.0));
			var encodedData = new Byte[7 + numOfBytes];
			encodedData[0] = SlaveId;
			encodedData[1] = (Byte)Code;

			var address = BitConverterExtension.GetBytes(DataAddress);
			var numOfDiscreteCoil = BitConverterExtension.GetBytes((UInt16)CoilsData.Count);

			Array.Copy(address, 0, encodedData, 2, 2);
			Array.Copy(numOfDiscreteCoil, 0, encodedData, 4, 2);

			encodedData[6] = numOfBytes;

			Array.Copy(GetBitMaskFromCoilsData(CoilsData, numOfBytes), 0, encodedData, 7, numOfBytes);


			return new Crc16Modbus().AppendCrc(encodedData);
		}
	}
}
