/*
 * Serial frame for AT-WMBUS-16-PROG: three sync bytes, a length byte, the command bytes (type byte
 * plus payload) and a two-byte Crc16Fletcher8 checksum. Encoding has CommandData encode itself and
 * then wraps the result. Decoding checks the sync bytes, the length and the checksum, builds the
 * command from the type byte through CommandDataBase.GetCommandData, and passes it the type byte
 * and payload.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG
{
	public class Frame : FrameBase
	{
		#region Constants
		private const int UsartSynByte0 = 0x71;
		private const int UsartSynByte1 = 0x0B;
		private const int UsartSynByte2 = 0x71;
		/// <summary>
		/// Three sync bytes, the length byte, the type byte and two checksum bytes make 7.
		/// </summary>
		private const byte MinFrameLength = 7;

		private static readonly Crc16Fletcher8 Crc16Fletcher8 = new Crc16Fletcher8();
		#endregion

		#region Public properties
		/// <summary>
		/// Length plus 6 matches the layout that OnEncode builds; when there is no encoded command
		/// data, the minimum of 7 is reported.
		/// </summary>
		public byte RealFrameLength { get { return CommandData == null || CommandData.EncodedData == null ? MinFrameLength : (byte)(CommandData.EncodedData.Length + 6); } }

		public CommandDataBase CommandData { get; private set; }
		#endregion

		#region Construtors
		public Frame(byte[] recivedData)
		{
			Decode(recivedData);
		}

		/// <summary>
		/// The command is not encoded here; OnEncode does that when the frame is encoded.
		/// </summary>
		public Frame(CommandDataBase commandData)
		{
			CommandData = commandData;
		}
		#endregion

		#region Protected overriden functions
		protected override void OnDecode(byte[] encodedData)
		{
			if (encodedData == null)
			{
				throw new ArgumentNullException("encodedData");
			}

			//Check frame lenth
			if (encodedData.Length < MinFrameLength)
			{
				throw new Exception("EncodedData length too short");
			}

			// check sync bytes
			if (encodedData[0] != UsartSynByte0)
			{
				throw new Exception("Invalid sync byte 0");
			}
			if (encodedData[1] != UsartSynByte1)
			{
				throw new Exception("Invalid sync byte 1");
			}
			if (encodedData[2] != UsartSynByte2)
			{
				throw new Exception("Invalid sync byte 2");
			}

			//Check frame content length
			var realFrameContentLength = encodedData[3];
			// The declared content may not exceed the buffer minus three sync bytes and two
			// checksum bytes, and extra trailing bytes are allowed. The checksum check spans the
			// length byte, the content and the two checksum bytes.
			if (realFrameContentLength > (encodedData.Length - 3 - 2))
			{
				throw new Exception("Frame length incorect");
			}

			// check crc
			if (!Crc16Fletcher8.CheckCrc(encodedData, 3, realFrameContentLength + 3))
			{
				throw new Exception("Invalid checksum");
			}

			//Process data
			var commandType = (CommandTypes)encodedData[4];
			CommandData = CommandDataBase.GetCommandData(commandType);

			//fill data
			if (CommandData != null)
			{
				// Content starts at index 4 with the type byte, which is the layout
				// CommandDataBase.OnDecode expects.
				var commandDecodedData = new byte[realFrameContentLength];

				Array.Copy(encodedData, 4, commandDecodedData, 0, commandDecodedData.Length);

				CommandData.Decode(commandDecodedData);
			}
		}

		protected override byte[] OnEncode()
		{
			if (CommandData == null)
			{
				throw new Exception("CommandData must be set");
			}

			CommandData.Encode();
			if (CommandData.HasError)
			{
				throw new Exception("CommandData has errors");
			}

			var commandEncodedData = CommandData.EncodedData;

			var encodedData = new byte[4 + commandEncodedData.Length + 2];

			encodedData[0] = UsartSynByte0;
			encodedData[1] = UsartSynByte1;
			encodedData[2] = UsartSynByte2;
			encodedData[3] = (byte)commandEncodedData.Length;
			commandEncodedData.CopyTo(encodedData, 4);

			// The checksum covers the length byte and the command bytes and goes into the last two
			// bytes. Example: a one-byte command gives a 7-byte frame with its checksum over bytes
			// 3 and 4.
			Crc16Fletcher8.CalculateCrc(encodedData, 3, encodedData.Length - 2 - 3).CopyTo(encodedData, encodedData.Length - 2);

			return encodedData;
		}
		#endregion

		#region Public methods
		public override string ToString()
		{
			return string.Format("AT-WMBUS-16-PROG frame CommandCode: {0}", CommandData != null ? CommandData.ToString() : string.Empty);
		}
		#endregion
	}
}
