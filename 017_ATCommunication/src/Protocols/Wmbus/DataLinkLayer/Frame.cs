/*
 * Splits a raw link-layer frame into a Header and DataBlock objects, and joins them back together.
 * Decoding reads the header first and uses its L-field to work out how many data blocks follow and
 * how long the last one is. Encoding encodes the header and every block, checks the total against
 * the L-field, and concatenates them. SetAllDataToBlocksData cuts application bytes into 16-byte
 * blocks and sets the L-field, so it must run before encoding. The CRC flag is shared by the
 * header and all blocks.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Protocols.Wmbus.DataLinkLayer
{
	public class Frame : FrameBase
	{
		private bool _hasCrc;

		public Frame(Header header, bool hasSrc)
		{
			Header = header;
			HasCrc = hasSrc;
		}
		
		protected Frame ()
		{
		}

		public Header Header {
			get;
			protected set;
		}

		protected internal DataBlock[] DataBlocks {
			get ;
			private set ;
		}

		/// <summary>
		/// Pushes the flag to the header and to any existing blocks, so every part agrees on
		/// whether two CRC bytes follow it.
		/// </summary>
		public bool HasCrc {
			get {
				return _hasCrc;
			}
			set {
				_hasCrc = value;
				if (Header != null) {
					Header.HasCrc = value;
				}

				if (DataBlocks != null) {
					
					foreach (var block in DataBlocks) {
						block.HasCrc = value;
					}
				}
			}
		}
				
		protected override void OnDecode (byte[] encodedData)
		{
			int crcLength = HasCrc ? 2 : 0;
			// The header spans 10 bytes plus its CRC. The full frame length is passed so the
			// header can reject an L-field that does not match the input size.
			Header = new Header (encodedData.GetSubArray(0, 10 + crcLength), encodedData.Length, HasCrc);

			if (Header.HasError) {
				throw Header.Exception;
			}

			int dataBlockSize = (16 + crcLength);
			// Nine of the L-field's bytes belong to the header; the rest is split into 16-byte
			// blocks. Example: an L-field of 44 leaves 35 bytes, which gives 3 blocks.
			int dataBlockCount = (int) Math.Ceiling ((Header.LField - 9) / ((float)16));
			DataBlocks = new DataBlock[dataBlockCount];

			var pointer = 10 + crcLength;//skip header
			for (int i = 0; i < dataBlockCount; i++) {
				int startIndex = i * dataBlockSize + pointer;
				int length;

				//if it is last datablock and its length != 16
				if (i + 1 == dataBlockCount && (Header.LField - 9) % 16 != 0) {
					// Continuing the example, the last block holds 35 % 16 = 3 data bytes plus 2
					// CRC bytes when present, while the full blocks are 18 bytes each with CRC.
					length = (Header.LField - 9) % 16 + crcLength;
				} else {
					length = dataBlockSize;
				}
				
				var block = CreateDataBlock(encodedData, HasCrc, startIndex, length);
				DataBlocks [i] = block;
			}
		}

		private DataBlock CreateDataBlock (byte[] encodedData, bool hasCrc, int pointer, int length)
		{
			var block = new DataBlock (hasCrc);
			// The slice is copied so each block owns its own bytes.
			byte[] dataBlockPayload = new byte[length];
		
			Array.Copy (encodedData, pointer, dataBlockPayload, 0, dataBlockPayload.Length);		
			block.Decode (dataBlockPayload);
			
			return block;
		}
		
		protected void EncodeHeader ()
		{
			Header.Encode ();
			
			if (Header.HasError) {
				throw Header.Exception;
			}
		}

		/// <summary>
		/// Returns the summed encoded length of all blocks; the first failing block's exception is
		/// rethrown.
		/// </summary>
		protected int EncodeBlocks()
		{
			int length = 0;
			foreach (var block in DataBlocks)
			{
				block.Encode();
				if (block.HasError)
				{
					throw block.Exception;
				}
				length += block.EncodedData.Length;
			}

			return length;
		}
		
		protected override byte[] OnEncode ()
		{
			EncodeHeader ();
			int dataBlocksLength = EncodeBlocks();

			// The header is encoded first because its encoded length is part of this total.
			int checkLength = Header.EncodedData.Length + dataBlocksLength;

			// Example with CRC: a 12-byte header and blocks of 18, 18 and 5 bytes give 53, which
			// matches an L-field of 44.
			if (!Header.CheckFrameLength (checkLength, Header.LField, HasCrc)) {
				throw new Exception ("Invalid frame length");
			}

			var encodedData = new byte[checkLength];
			var pointer = 0;
			Array.Copy (Header.EncodedData, 0, encodedData, pointer, Header.EncodedData.Length);
			pointer += Header.EncodedData.Length;

			foreach (var block in DataBlocks) {
				Array.Copy (block.EncodedData, 0, encodedData, pointer, block.EncodedData.Length);
				pointer += block.EncodedData.Length;	
			}

			return encodedData;
		}

		public byte[] GetAllDataBlocksData(bool withCrc)
		{
			// Returns null instead of throwing when decoding failed or no blocks exist.
			if (HasError || DataBlocks == null)
			{
				return null;
			}

			return DataBlocksHelper.MergeBlocksData(DataBlocks, e => e.GetEncodedData(withCrc), false);
		}

		/// <summary>
		/// split application data to blocks
		/// </summary>
		protected void SetAllDataToBlocksData(byte[] applicationData)
		{
			if (applicationData == null)
			{
				throw new ArgumentNullException("applicationData");
			}

			// Ceiling division: 35 bytes give two blocks of 16 and one of 3, and an empty array
			// gives no blocks.
			var count = applicationData.Length / 16 + ((applicationData.Length%16) > 0 ? 1 : 0);

			DataBlocks = new DataBlock[count];

			for (var i = 0; i < DataBlocks.Length; i++)
			{
				var start = i * 16;
				var length = i != DataBlocks.Length - 1 ? 16 : applicationData.Length - start;

				var data = new byte[length];

				Array.Copy(applicationData, start, data, 0, length);
				
				DataBlocks[i] = new DataBlock(data, HasCrc);
			}

			// Header must already be set. The L-field counts these bytes plus the nine header
			// bytes after it, and the byte cast wraps for data longer than 246 bytes.
			Header.LField = (byte) (applicationData.Length + 9);
		}

		public override void Dispose (bool disposing)
		{
			base.Dispose (disposing);

			Header = null;
			DataBlocks = null;
		}
	}	
}
