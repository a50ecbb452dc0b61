/*
 * Parses and builds the ten-byte link-layer header of a frame: L, C, two M bytes, four A bytes,
 * then the bytes stored as Sw and Hw. Decoding lets the base block check and strip the CRC, then
 * validates the L-field against the full frame length. Encoding writes the fields into a ten-byte
 * buffer and lets the base append the CRC.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Protocols.Wmbus.DataLinkLayer
{
	public class Header : DataBlock
	{
		/// <summary>
		/// Length of the whole frame, used only to validate the L-field while decoding.
		/// </summary>
		private readonly int _frameLength;

		/// <summary>
		/// Treats the header as carrying a CRC.
		/// </summary>
		public Header (byte[] encodedData, int frameLength): this (encodedData, frameLength, true)
		{
			_frameLength = frameLength;
			Decode (encodedData);
		}

		public Header (byte[] encodedData, int frameLength, bool hasCrc) : base (hasCrc)
		{
			_frameLength = frameLength;
			Decode (encodedData);
		}

		/// <summary>
		/// Builds a header for encoding. LField is not set here and must be assigned before
		/// encoding, as Frame.SetAllDataToBlocksData does.
		/// </summary>
		public  Header (byte cField, byte[] aField, byte hw, byte sw, string mField, bool hasCrc): base (hasCrc)
		{
			if (aField == null) {
				throw new ArgumentNullException ("aField");
			}

			CField = cField;
			MField = mField;
			AField = aField;
			Sw = sw;
			Hw = hw;
		}

		public byte LField {
			get;
			internal set;
		}

		public byte CField {
			get ;
			private set ;
		}

		public byte[] AField {
			get ;
			private set ;
		}

		public byte Hw {
			get ;
			set ;
		}

		public byte Sw {
			get ;
			set ;
		}

		public string MField {
			get;
			set;
		}

		protected override void OnDecode (byte[] encodedData)
		{
			base.OnDecode (encodedData);
			// The length is checked on the raw input, CRC included. Fields are read at fixed
			// offsets, which the trailing CRC does not shift.
			if (encodedData.Length < 10) {
				throw new Exception ("Invalid data block size");
			}
			
			LField = encodedData[0];

			// Checked before the remaining fields are read, so a mismatched frame fails early.
			if (!CheckFrameLength (_frameLength, LField, HasCrc)) {
				throw new Exception ("Frame length and L-field doesn`t match!");
			}

			CField = encodedData[1];
			MField = AT.Communication.Protocols.Wmbus.Data.MField.Decode (encodedData, 2);
			AField = new byte[4];
			Array.Copy (encodedData, 4, AField, 0, AField.Length);

			Sw = encodedData[8];
			Hw = encodedData[9];
			
		}

		protected override byte[] OnEncode ()
		{
			if (MField == null) {
				throw new NullReferenceException("mField data can`t be null");
			}

			if (AField == null) {
				throw new NullReferenceException("AField data can`t be null");
			}

			// The A-field is copied into bytes 4 to 7, so exactly four bytes are required.
			if (AField.Length != 4) {
				throw new NullReferenceException("Invalid AField size");
			}

			// The existing buffer is reused when it already holds ten bytes.
			if (ApplicationData == null || ApplicationData.Length != 10) {
				ApplicationData = new byte[10];
			}
			
			ApplicationData [0] = LField;
			ApplicationData [1] = CField;

			AT.Communication.Protocols.Wmbus.Data.MField.GetBytes (MField).CopyTo (ApplicationData, 2);

			Array.Copy (AField, 0, ApplicationData, 4, AField.Length);
		
			ApplicationData [8] = Sw;
			ApplicationData [9] = Hw; 
			
			// The base appends the CRC when HasCrc is set.
			return base.OnEncode ();
		}

		
		/// <summary>
		/// Throws when the frame is shorter than a bare header; otherwise compares the frame length
		/// with GetExpectedLength.
		/// </summary>
		internal bool CheckFrameLength (int frameLength, int lField, bool hasCrc)
		{
			var crcLength = hasCrc ? 2 : 0;
			int minHeaderLength = 9 + crcLength;

			if (frameLength < minHeaderLength) {
				throw new Exception ("Invalida frame length");
			}

			return GetExpectedLength (lField, crcLength) == frameLength;
		}

		/// <summary>
		/// Gives the frame length implied by an L-field. The L-field counts every byte after itself
		/// except CRCs, and one CRC is added per data block plus one for the header. Example: an
		/// L-field of 44 with CRC gives ceil(35/16) = 3 blocks and (3+1)*2 = 8 CRC bytes, so 44+8+1
		/// = 53; without CRC the result is 45.
		/// </summary>
		internal static int GetExpectedLength (int lField, int crcLength)
		{
			int dataBlockCount = (int)Math.Ceiling ((lField - 9) / ((float)16));
			int dataBlockLength = (dataBlockCount + 1) * crcLength;
			int expectedFrameLength = lField + dataBlockLength + 1;

			return expectedFrameLength;
		}
	}
}
