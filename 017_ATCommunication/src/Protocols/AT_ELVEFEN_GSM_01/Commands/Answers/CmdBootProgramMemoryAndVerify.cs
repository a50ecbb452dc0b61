/*
 * Response carrying one or two 32-bit flash addresses at fixed offsets. A 7-byte payload holds
 * FlashMemoryAddress at offset 3. An 11-byte payload also holds FlashMemoryAddressOnError at
 * offset 7. OnDecode chooses the fields from the payload length, and OnEncode chooses the size
 * from whether the error address has a value, so the two mirror each other. Bytes 0 to 2 are not
 * read and are left as zero when encoding.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers
{
	public class CmdBootProgramMemoryAndVerify : CommandDataResponse<byte, byte>
	{
		public UInt32 FlashMemoryAddress { get; set; }

		public UInt32? FlashMemoryAddressOnError { get; set; }

		public override byte Code
		{
			get { return CommandCodes.BootProgramMemoryAndVerify; }
		}

		public override string ToString()
		{
			return String.Format("{0}; FlashMemoryAddress: {1}; FlashMemoryAddressOnError {2}",
					   base.ToString(), FlashMemoryAddress,
					   FlashMemoryAddressOnError.HasValue ? FlashMemoryAddressOnError.ToString() : "null");
		}

		protected override void OnDecode(byte[] encodedData)
		{
			// With a 7-byte payload the error address is not touched and keeps any earlier value;
			// any length other than 7 or 11 throws FormatException.
			if (encodedData.Length == 7)
				FlashMemoryAddress = encodedData.ToUInt32(3, true);
			else if (encodedData.Length == 11)
			{
				FlashMemoryAddress = encodedData.ToUInt32(3, true);
				FlashMemoryAddressOnError = encodedData.ToUInt32(7, true);
			}
			else throw new FormatException(
							 string.Format("Invalid Data length, expceted value: {0} current value: {1}", 8 + " or " + 11,
										   encodedData.Length));
		}

		protected override byte[] OnEncode()
		{
			if (FlashMemoryAddressOnError.HasValue)
			{
				var encodedData = new Byte[11];
				FlashMemoryAddress.GetBytes(true, encodedData, 3);
				FlashMemoryAddressOnError.Value.GetBytes(true, encodedData, 7);

				return encodedData;
			}

			var encodedData2 = new Byte[7];
			FlashMemoryAddress.GetBytes(true, encodedData2, 3);

			return encodedData2;
		}
	}
}
