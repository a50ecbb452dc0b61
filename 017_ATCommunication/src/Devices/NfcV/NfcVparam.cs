/*
 * Groups NfcV constants: byte-backed control-flag and state enums, plus the AllBlocks and
 * BlockSize values.
 */
namespace AT.Communication.Devices.NfcV
{
	public class NfcVparam
	{
		public enum CoctrolFlags : byte
		{
			Idle = 0, ReadRequest = 1, Responce = 2
		}
		public enum State : byte
		{
			Idle, WaitForRead, WaitForAnswer
		}
		public const byte AllBlocks = 80;
		public const byte BlockSize = 4;
	
	}
}
