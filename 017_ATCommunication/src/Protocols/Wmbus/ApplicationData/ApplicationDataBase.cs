/*
 * Decodes the application layer of a frame from its data blocks. The first byte of the first block
 * sets the CI field, and a subclass supplies the matching header, which is read from that same
 * block. All blocks' application bytes are then merged and passed to the subclass's byte-level
 * OnDecode. Failures anywhere on this path are caught and recorded through OnExeceptionChanging.
 */
using System;
using AT.Communication.Protocols.EncodedData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
	public abstract class ApplicationDataBase : EncodedDataBase
	{
		protected abstract HeaderBase GetHeader(CiFieldTypes ciField);

		public HeaderBase Header {
			get ;
			protected set ;
		}
		public CiFieldTypes CiField {
			get ;
			protected set ;
		}
		public ParametersCollection Parameters {
			get ;
			protected set ;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void Decode (DataBlock[] dataBlocks)
		{
			try {
				Exception = null;
				OnDecode (dataBlocks);

				// The header is read before merging so that the subclass OnDecode can use
				// Header.Lenght to skip the CI byte and header in the merged bytes.
				EncodedData = DataBlocksHelper.MergeBlocksData (dataBlocks, b => b.ApplicationData, true);

				OnDecode (EncodedData);

			} catch (Exception ex) {
				OnExeceptionChanging (ex);
			}
		}

		protected void OnDecode (DataBlock[] dataBlocks)
		{
			// With an empty array, the CI field and header keep whatever values they already had.
			if (dataBlocks.Length != 0) {

				var block = dataBlocks [0];
				if (block.HasError) {
					throw block.Exception;
				}
	
				// Replaces any CI field a constructor set. The header must fit in the first block,
				// because only that block's bytes reach Header.Decode, starting after the CI byte.
				CiField = (CiFieldTypes)block.ApplicationData [0];

				Header = GetHeader (CiField);

				Header.Decode (1, block.ApplicationData);

				if (Header.HasError) {
					throw Header.Exception;
				}
			}
		}
	}	
}
