/*
 * Converts between TiHex text and a HexData image. The constructor decodes at once. Decode and
 * Encode catch exceptions and store them in Error rather than throwing, so callers check HasError.
 * Decoding collects data lines until an '@' or 'q' line and adds them as one block at the last '@'
 * address. Encoding writes each block as an '@' address line followed by lines of up to 16 bytes,
 * and ends with 'q'.
 */
namespace Apt.Utils.HexFormats.TiHex
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    using Apt.Utils.Conversion;
    using Apt.Utils.HexFormats.TiHex.Data;

    /// <summary>
    /// Definiuje zarówno dekoder jak i koder.
    /// </summary>
    public class FileCoder
    {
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
        
        #region Construction

        /// <summary>
        /// fillByte becomes the FillByte of the decoded HexData.
        /// </summary>
        public FileCoder(string encodedContent, byte fillByte = 255)
        {
            FillByte = fillByte;
            EncodedContent = encodedContent;

            Decode();
        }
        #endregion

        #region Public methods

        public void Encode()
        {
            try
            {
                EncodedContent = string.Empty;

                var nl = Environment.NewLine;
                
                // An empty image encodes as just 'q' and a newline.
                if (Content.Blocks == null || Content.Blocks.Count == 0)
                {
                    EncodedContent = "q" + nl;
                }
                
                // Obliczamy wielkość potrzebnego bufora
                var sumSize = 0;
                if (Content.Blocks != null)
                {
                    foreach (var block in Content.Blocks)
                    {
                        // Capacity estimate: per block, '@' plus four digits and a newline, three
                        // characters per byte (two digits and a space), and a newline per started
                        // 16-byte line; at the end, 'q' and a newline. A 20-byte block needs 5 +
                        // 60 characters plus three newlines.
                        sumSize += 5 + nl.Length;
                        sumSize += block.Data.Length * 3;
                        sumSize += (int)Math.Ceiling(block.Data.Length / 16.0m) * nl.Length;
                    }
                    
                    sumSize += 1 + nl.Length;

                    var encodedContent = new StringBuilder(sumSize);
                    
                    foreach (var block in Content.Blocks)
                    {
                        // Lowercase hex with at least four digits: 0x1A00 is written as '@1a00'.
                        encodedContent.Append(string.Format("@{0:x4}", block.Address));
                        encodedContent.Append(nl);

                        for (var chunkIndex = 0; chunkIndex < block.Data.Length; chunkIndex += 16)
                        {
                            var chunkSize = block.Data.Length - chunkIndex;
                            var bytesCount = chunkSize >= 16 ? 16 : chunkSize;
                            // Each line takes at most 16 bytes starting at chunkIndex, with " "
                            // passed as the separator, and then gets a trailing space.
                            var line = block.Data.ToString(chunkIndex, bytesCount, ArrayExtension.ElementFormat.Hex, " ", 2);
                            
                            encodedContent.Append(line);
                            encodedContent.Append(" ");
                            encodedContent.Append(nl);
                        }
                    }
                    
                    encodedContent.Append("q");
                    encodedContent.Append(nl);
                    
                    EncodedContent = encodedContent.ToString();
                }
            }
            catch (Exception e)
            {
                Error = e;
            }
        }

        #endregion

        #region Private methods
        
        private void Decode()
        {
            try
            {
                // CRLF, LF and CR are all recognized as line separators.
                var lines = EncodedContent.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);

                // Content is replaced before parsing, so after a failure it holds the blocks added
                // before the error.
                Content = new HexData(FillByte);

                // Byte arrays of the data lines since the last '@'. blockAddress starts at 0, so
                // data before any '@' line lands at address 0.
                var blockBytes = new List<byte[]>();
                var blockAddress = (uint)0;

                // Dekodujemy plik tíhex.
                for (var i = 0; i < lines.Length; i++)
                {
                    var line = lines[i];

                    // Any empty line is an error. Since 'q' returns at once, an empty line after
                    // it is never reached.
                    if (line.Length == 0)
                        throw new Exception("Invalid format");

                    switch (line[0])
                    {
                        case 'q':
                        case 'Q': // koniec pliku (q)

                            // Pending lines are merged into one array and added as one block at
                            // the last '@' address.
                            if (blockBytes.Count > 0)
                            {
                                Content.Add( blockAddress, blockBytes.Merge() );
                                blockBytes.Clear();
                            }

                            return;

                        case '@': // dane będą od teraz zapisywane na tym adresie

                            if (blockBytes.Count > 0)
                            {
                                Content.Add(blockAddress, blockBytes.Merge() );
                                blockBytes.Clear();
                            }

                            // Everything after '@' is parsed as hex.
                            blockAddress = uint.Parse(line.Substring(1, line.Length - 1), NumberStyles.HexNumber);
                            
                            break;
                            
                        default:

                            // Any other line is a data line, converted by HexConverter.GetBytes.
                            var bytes = HexConverter.GetBytes(lines[i]);
                            blockBytes.Add(bytes);
                            
                            break;
                    }
                }

                // Running out of lines without a 'q' line is a format error.
                throw new Exception("Invalid format");
            }
            catch (Exception e)
            {
                Error = e;
            }
        }
        #endregion
    }
}
