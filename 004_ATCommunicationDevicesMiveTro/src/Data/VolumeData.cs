/*
 * Holds a memory date followed by a variable number of memory volumes, each a 4-byte uint. The
 * volume count sets both the data length and the register code, so one class covers a run of
 * register codes starting at 0xF0.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using Apt.Utils.Conversion;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class VolumeData : IRegister
	{
		int IRegister.DataLength
		{
			// For example, three volumes take 4 + 3 * 4 = 16 bytes.
			get { return 4 + MemoryVolumes.Length * 4; }
		}

		Register IRegister.Register
		{
			// One volume maps to code 0xF0 and three volumes map to 0xF2.
			get { return (Register)(0xF0 + (byte)(MemoryVolumes.Length - 1)); }
		}

		public uint MemoryDate { get; private set; }

		public uint[] MemoryVolumes { get; private set; }

		public VolumeData(uint memoryDate, uint[] memoryVolumes)
		{
			if (memoryVolumes == null)
				throw new ArgumentNullException("memoryVolumes");

			MemoryDate = memoryDate;
			// The caller's array is kept by reference, so later changes to it alter what Encode
			// writes and the length it reports.
			MemoryVolumes = memoryVolumes;
		}

		/// <summary>
		/// The caller supplies memoryVolumeCount, because the bytes do not say how many volumes
		/// follow the date.
		/// </summary>
		public static VolumeData Decode(byte[] encodedData, int index, int memoryVolumeCount)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");
			if ((index < 0) || (encodedData.Length < index + 4 + memoryVolumeCount * 4))
				throw new ArgumentException("index");

			var memoryDate = BitConverterExtension.ToUInt32(encodedData, index, true);
			var memoryVolumes = new uint[memoryVolumeCount];

			for (var i = 0; i < memoryVolumes.Length; i++)
				memoryVolumes[i] = BitConverterExtension.ToUInt32(encodedData, index + 4 + i * 4, true);
            
			return new VolumeData(memoryDate, memoryVolumes);
		}

		public void Encode(byte[] destination, int index)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			if ((index < 0) || (destination.Length < index + 4 + MemoryVolumes.Length * 4))
				throw new ArgumentException("index");

			BitConverterExtension.GetBytes(MemoryDate, true, destination, index);
			for (var i = 0; i < MemoryVolumes.Length; i++)
				BitConverterExtension.GetBytes(MemoryVolumes[i], true, destination, index + 4 + i * 4);
		}
	}
}
