/*
 * STM8S address map, with a check that a start address and byte count stay inside EEPROM, flash or
 * a McuRegisters address.
 */
using System;
using System.Linq;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Data
{
	public class Mcu
	{
		#region Constants
		public const int MemoryBlockSize = 0x80;

		/// <summary>
		/// STM8S eprms memory range
		/// </summary>
		public const int EepromMemoryBegin = 0x001000;
		public const int EepromMemoryBlocks = 2;
		/// <summary>
		/// Two blocks of 0x80 bytes starting at 0x1000 end at 0x10FF.
		/// </summary>
		public const int EepromMemoryEnds = EepromMemoryBegin + EepromMemoryBlocks * MemoryBlockSize - 1;

		/// <summary>
		/// STM8S flash memory range
		/// </summary>
		public const int FlashMemoryBegin = 0x008000;
		/// <summary>
		/// 256 blocks of 0x80 bytes starting at 0x8000 reach 0xFFFF, which matches FlashMemoryEnds.
		/// </summary>
		public const int FlashMemoryBlocks = 256;
		public const int FlashMemoryEnds = 0xFFFF;

		public const int OptionBytesMemoryBegin = 0x004800;

		/// <summary>
		/// Last addressable memory address
		/// </summary>
		public const int LastAddress = 0xFFFF;
		#endregion

		#region Public methods
		/// <summary>
		/// Validate memory address. Throw exception if address not whithin STM8S range
		/// </summary>
		/// <param name="memoryAddress"></param>
		/// <param name="bytesToRead"></param>
		public static void ValidateMememoryRange(UInt16 memoryAddress, byte bytesToRead)
		{
			//Check addresse
			var isEepromMemory = memoryAddress >= EepromMemoryBegin && memoryAddress <= EepromMemoryEnds;
			// Flash is tested against LastAddress, which equals FlashMemoryEnds; option addresses
			// get no length check unless they also lie in EEPROM or flash.
			var isFlashMememory = memoryAddress >= FlashMemoryBegin && memoryAddress <= LastAddress;
			var isOption = IsOption(memoryAddress);

			if (!(isEepromMemory || isFlashMememory || isOption))
			{
				throw new ArgumentOutOfRangeException("memoryAddress", "Out of eeprom, flash and option range");
			}
			// The sums are int, so they do not wrap: 0x10F0 with 32 bytes ends at 0x110F and
			// throws, and 0xFFF0 with 32 bytes ends at 0x1000F and throws.
			if (isEepromMemory && memoryAddress + bytesToRead - 1 > EepromMemoryEnds)
			{
				throw new ArgumentOutOfRangeException("bytesToRead", "Out of eeprom memory range");
			}
			if (isFlashMememory && (memoryAddress + bytesToRead - 1 > LastAddress))
			{
				throw new ArgumentOutOfRangeException("bytesToRead", "Out of flash memory range");
			}			
		}

		public static Boolean IsOption(UInt16 memoryAddress)
		{
			// Each call scans every McuRegisters value as an int.
			return Enum.GetValues(typeof(McuRegisters)).Cast<int>().Contains(memoryAddress);
		}
		#endregion
	}
}
