namespace Apt.Utils.HexFormats.IntelHex
{
    using System;
    using System.IO;
    using System.Text;

    using Apt.Utils.Conversion;
    using Apt.Utils.HexFormats.IntelHex.Data;

    /// <summary>
    /// Definiuje zarówno dekoder jak i koder.
    /// </summary>
    public class FileCoder
    {
        #region Public properties
        
        /// <summary>
        /// Obecnie przetwarzana zawartość.
        /// </summary>
        public HexData Content { get; private set; }

        /// <summary>
        /// Zwraca nadrzędny znak wypełnienia.
        /// </summary>
        public byte FillByte { get; private set; }
        
        /// <summary>
        /// Czy jakiś błąd został wykryty przy ostatniej operacji dekodowania/kodowania.
        /// </summary>
        public bool HasError { get { return Error != null; } }
        
        /// <summary>
        /// Ostatnio wykryty błąd przy dekodowaniu/kodowaniu.
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// Obecnie przetwarzany plik.
        /// </summary>
        public string EncodedContent { get; private set; }
        #endregion

        #region Construction
        /// <summary>
        /// Decoding runs at once. Errors are kept in Error instead of being thrown.
        /// </summary>
        public FileCoder(string encodedContent, byte fillByte = 255)
        {
            FillByte = fillByte;
            EncodedContent = encodedContent;

            Decode();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns the data-record bytes in record order up to the end-of-file record, or null if
        /// there is none. Gaps between records are filled with fillByte, and so is the start from
        /// address 0 when fillFromStart is set.
        /// </summary>
        public byte[] ContentToBin(bool fillFromStart = true, byte fillByte = 0xff)
        {
            var extendedAddress = (uint)0;
            using (var binary = new MemoryStream())
            {
                var lastAddress = (uint)0;
                for (var i = 0; i < Content.Blocks.Count; i++)
                {
                    var block = Content.Blocks[i];

                    switch (block.RecordType)
                    {
                        case RecordTypes.Address16b:
	                        var address = block.ExtendedAddress + extendedAddress;

		                    if (binary.Length == 0 && !fillFromStart)
			                    lastAddress = address;

		                    while (lastAddress < address)
		                    {
			                    binary.WriteByte(fillByte);
			                    lastAddress++;
		                    }

	                        binary.Write(block.Data, 0, block.Data.Length);
							lastAddress += (uint)block.Data.Length;

	                        break;

                        case RecordTypes.EndOfFile:
	                        return binary.ToArray();

                        case RecordTypes.ExtendedSegmentAddress20b:
	                        // Extended address records set the base added to the data records that
	                        // follow.
	                        extendedAddress = (uint)block.Value;
	                        break;

						case RecordTypes.ExtendedSegmentAddress32b:
	                        extendedAddress = (uint)block.Value;
	                        break;
                    }
                }

                return null; // When file is without EOF block
            }
        }

        public void Encode()
        {
            try
            {
                // Clears the previous error so HasError reflects only this run.
                Error = null;
                EncodedContent = ContentToHexString();
            }
            catch (Exception e)
            {
                Error = e;
            }
        }

		public string ContentToHexString()
		{
			// Pierwszy etap
			var size = 0;
			// Capacity hint only; the output does not depend on it.
			foreach (var block in Content.Blocks)
			{
				// długość od znaku ":" do ostatnie znaku crc
				size += 1 + 2 + 4 + 2 + 2 + 1 + (block.Data == null ? 0 : block.Data.Length) + 2 + 1;

				var line = block.ToHexString();
				size += line.Length;
			}

			var content = new StringBuilder(size);

			// Drugi etap
			foreach (var block in Content.Blocks)
			{
				block.ToHexString(content);
			}

			return content.ToString();
		}
		#endregion

		#region Private methods

		private void Decode()
        {
            try
			{
				Error = null;

				var extendedAddress = (uint)0;

				// "\r\n" is listed before "\r" so that CRLF counts as one break; two breaks would
				// leave empty lines that fail the length check. An empty last element after a
				// trailing line break is skipped.
				var lines = EncodedContent.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
				Content = new HexData(FillByte);

				for (var i = 0; i < lines.Length; i++)
				{
                    DataBlock block;
				    
                    try 
                    {
                        var line = lines[i];
                        if (line.Length == 0 && i == lines.Length - 1)
                            break;
                        
                        // A record is ':' followed by hex pairs, so its length is odd.
                        if (line.Length % 2 != 1)
                            throw new FormatException("Record has invalid length");
                        
                        if (line[0] != ':')
                            throw new FormatException("Record doesn't have start code ':'");

                        block = new DataBlock(extendedAddress, line);
                        // These records set the base address passed to every later record.
                        if (block.RecordType == RecordTypes.ExtendedSegmentAddress20b
                        || (block.RecordType == RecordTypes.ExtendedSegmentAddress32b))
                            extendedAddress = (uint)block.Value;
                    }
                    catch (FormatException e)
                    {
                        // Adds a 1-based line number. Exceptions of other types pass through
                        // without it.
                        throw new FormatException(string.Format("Line nr {0}: {1}", i + 1, e.Message));
                    }
					Content.Blocks.Add(block);
				}

				// Only the last record is checked. Empty input fails here too because the list is
				// empty, and that error also ends up in Error.
				if (Content.Blocks[Content.Blocks.Count - 1].RecordType != RecordTypes.EndOfFile)
				{
					throw new Exception("File does not have end of file record.");
				}
			}
			catch (Exception e)
			{
				Error = e;
			}
		}
        #endregion
    }
}
