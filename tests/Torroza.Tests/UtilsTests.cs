/*
 * Checks the utility libraries against fixed inputs: CRC-16 variants and their frame helpers, BCD
 * and endian-aware integer conversion, UTF-8 and hex strings, Intel HEX and TI-TXT parsing and
 * re-encoding, device type names and parameter creation. Each test builds its input inline and
 * compares it with hard-coded bytes or text. The hex file tests round-trip: they parse text,
 * inspect blocks or read data back, then encode and compare with the source text.
 */
using System;
using System.Text;
using Apt.Utils.Checksum;
using Apt.Utils.Conversion;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Models.Parameters;
using Xunit;
using IntelCoder = Apt.Utils.HexFormats.IntelHex.FileCoder;
using TiCoder = Apt.Utils.HexFormats.TiHex.FileCoder;
using DeviceTypes = AT.Models.Devices.Types;
using ParameterTypes = AT.Models.Parameters.Types;
using ParametersHelper = AT.Models.Parameters.Helper;

namespace Torroza.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// The ASCII digits 1 to 9, the usual input for CRC check values.
        /// </summary>
        static readonly byte[] Check = Encoding.ASCII.GetBytes("123456789");
        static readonly string NL = Environment.NewLine;

        [Fact]
        public void CrcCheckValues()
        {
            // Crc16Modbus and Crc16 must give the same two bytes in opposite order (37 4B versus
            // 4B 37), so a byte-order change in either shows up here.
            Assert.Equal(new byte[] { 0x37, 0x4B }, new Crc16Modbus().CalculateCrc(Check, 0, Check.Length));
            Assert.Equal(new byte[] { 0x4B, 0x37 }, new Crc16().CalculateCrc(Check, 0, Check.Length));
            Assert.Equal(new byte[] { 0xB1, 0x29 }, new Crc16Ccitt().CalculateCrc(Check, 0, Check.Length));
        }

        [Fact]
        public void CrcFrameAppendCheckInsertRemove()
        {
            // AppendCrc, CheckCrc, RemoveCrc and InsertCrc belong to Crc16Base: one algorithm takes the path.
            var crc = new Crc16Modbus();
            var frame = crc.AppendCrc(Check);
            Assert.True(crc.CheckCrc(frame));
            Assert.Equal(Check, crc.RemoveCrc(frame));
            // Flipping the lowest bit of the last CRC byte must make the check fail.
            frame[frame.Length - 1] ^= 0x01;
            Assert.False(crc.CheckCrc(frame));

            // a CRC inserted behind a 3-byte header covers only the bytes after it
            var framed = new byte[3 + Check.Length + 2];
            Check.CopyTo(framed, 3);
            framed[0] = 0xAA;
            crc.InsertCrc(framed, 3);
            Assert.True(crc.CheckCrc(framed, 3));
            Assert.Equal(0xAA, framed[0]);
        }

        [Fact]
        public void BcdConversions()
        {
            // With false the most significant digit pair comes first (12 34 56 78); with true,
            // ToUInt32 reads the pairs from the last byte back, so 78 56 34 12 is also 12345678.
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, Bcd.GetBytes(12345678u, false));
            Assert.Equal(12345678u, Bcd.ToUInt32(new byte[] { 0x78, 0x56, 0x34, 0x12 }, true));
            // Three digits need three of the four nibbles in two bytes, and the spare one holds F,
            // so 123 becomes the pairs 12 and 3F, low pair first when the flag is true. With one
            // byte, 3 gives 3F in either order.
            Assert.Equal(new byte[] { 0x3F, 0x12 }, Bcd.GetBytesWithStopByte(123m, true, 2));
            Assert.Equal(123m, Bcd.BcdToDecimalWithStopByte(new byte[] { 0x3F, 0x12 }, 0, 2, true));
            Assert.Equal(new byte[] { 0x3F }, Bcd.GetBytesWithStopByte(3m, true, 1));
            Assert.Equal(new byte[] { 0x3F }, Bcd.GetBytesWithStopByte(3m, false, 1));
            // ToInt8 reads the byte as BCD, so 0x45 is decimal 45.
            Assert.Equal((byte)45, ((byte)0x45).ToInt8());
        }

        [Fact]
        public void EndianAwareIntegers()
        {
            var data = new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04 };
            // Offset 1 reads bytes 01 02 03 04; true takes the first as least significant
            // (0x04030201), false as most significant (0x01020304).
            Assert.Equal(0x04030201u, data.ToUInt32(1, true));
            Assert.Equal(0x01020304u, data.ToUInt32(1, false));
            Assert.Equal((ushort)0x0102, data.ToUInt16(1, false));
            var buffer = new byte[6];
            // A little-endian write starting at offset 1 fills indexes 1 to 4 and leaves the first
            // and last buffer bytes zero.
            0x11223344u.GetBytes(true, buffer, 1);
            Assert.Equal(new byte[] { 0, 0x44, 0x33, 0x22, 0x11, 0 }, buffer);
            Assert.Equal(1.5f, BitConverterExtension.ToSingle(BitConverterExtension.GetBytes(1.5f, false), 0, false));
            // CopyReverseOrder(2, 2) takes bytes 02 03 and reverses them, while GetSubArray(1, 2)
            // keeps their order.
            Assert.Equal(new byte[] { 0x03, 0x02 }, data.CopyReverseOrder(2, 2));
            Assert.Equal(new byte[] { 0x01, 0x02 }, data.GetSubArray(1, 2));
        }

        [Fact]
        public void Utf8StringWithMultiByteCharEncodes()
        {
            // U+0105 takes two UTF-8 bytes, C4 85, after the one-byte 'a'.
            Assert.Equal(new byte[] { 0x61, 0xC4, 0x85 }, "a\u0105".GetBytes());
        }

        [Fact]
        public void HexStrings()
        {
            Assert.Equal(new byte[] { 0x01, 0xAB, 0xFF }, HexConverter.GetBytes("01 AB ff"));
            // The extra arguments give the separator and the per-byte prefix; a non-hex pair such
            // as XY throws ArgumentException.
            Assert.Equal(new byte[] { 0x1F, 0xAB }, HexConverter.GetBytes("0x1F,0xAB", ",", "0x"));
            Assert.Throws<ArgumentException>(() => HexConverter.GetBytes("01 XY"));
            Assert.Equal(new byte[] { 0x01, 0xAB, 0xFF }, "01ABFF".ParseBytes());
            Assert.Equal("01 AB FF", new byte[] { 0x01, 0xAB, 0xFF }.ToString(0, 3, ArrayExtension.ElementFormat.Hex, " ", 2));
            // With zero minimum digits and a field width of 3, 0x0A prints as "  A" and 0xAB as "
            // AB", joined by one space.
            Assert.Equal("  A  AB", new byte[] { 0x0A, 0xAB }.ToString(0, 2, ArrayExtension.ElementFormat.Hex, " ", 0, 3));
        }

        [Fact]
        public void IntelHexParseAndEncode()
        {
            // The records are 4 bytes at 0x0010, an extended linear address of 0x000A (base
            // 0xA0000), 2 bytes at offset 0 under that base, and the end record. The first
            // checksum works out as 04+00+10+00+01+02+03+04 = 0x1E, whose two's complement is E2.
            var text = ":0400100001020304E2" + NL + ":02000004000AF0" + NL + ":0200000055AAFF" + NL + ":00000001FF" + NL;
            var coder = new IntelCoder(text);
            Assert.False(coder.HasError, coder.Error?.Message);
            Assert.Equal(4, coder.Content.Blocks.Count);
            Assert.Equal(0xA0000u, coder.Content.Blocks[2].ExtendedAddress);
            // Reading 4 bytes from 0x11 gives the last three data bytes, then 0xFF for the
            // unwritten address 0x14.
            Assert.Equal(new byte[] { 0x02, 0x03, 0x04, 0xFF }, coder.Content.ReadData(0x11, 4));
            Assert.Equal(new byte[] { 0x55, 0xAA }, coder.Content.ReadData(0xA0000, 2));
            coder.Encode();
            Assert.False(coder.HasError);
            // Encoding must reproduce the source text exactly, newlines included.
            Assert.Equal(text, coder.EncodedContent);
        }

        [Fact]
        public void IntelHexRejectsBadChecksumAndMissingEnd()
        {
            var bad = new IntelCoder(":0400100001020304E3" + NL + ":00000001FF" + NL);
            Assert.True(bad.HasError);
            Assert.Contains("Line nr 1", bad.Error.Message);
            Assert.True(new IntelCoder(":0400100001020304E2" + NL).HasError);
        }

        [Fact]
        public void IntelHexWithoutLastNewlineGivesImageWithGapsFilled()
        {
            // The record at 0x0004 leaves 0x0002 and 0x0003 unwritten, and ContentToBin fills them
            // with 0xFF; the end record has no trailing newline and must still parse.
            var coder = new IntelCoder(":0200000055AAFF" + NL + ":0100040011EA" + NL + ":00000001FF");
            Assert.False(coder.HasError, coder.Error?.Message);
            Assert.Equal(new byte[] { 0x55, 0xAA, 0xFF, 0xFF, 0x11 }, coder.ContentToBin());
        }

        [Fact]
        public void IntelHexStartAddressRecordLeavesLaterDataInPlace()
        {
            // The type 05 record carries a start address of 4; the data record after it must still
            // land at address 0.
            var coder = new IntelCoder(":0400000500000004F3" + NL + ":0200000055AAFF" + NL + ":00000001FF" + NL);
            Assert.False(coder.HasError, coder.Error?.Message);
            Assert.Equal(new byte[] { 0x55, 0xAA }, coder.ContentToBin());
        }

        [Fact]
        public void IntelHexImageKeepsWritesAbove64KPastItsLastBlockAndBelowIt()
        {
            // Two writes above 64K and then one far below them must each read back at their own
            // address.
            var image = new Apt.Utils.HexFormats.IntelHex.Data.HexData(0xFF);
            image.WriteData(0x12345, new byte[] { 0x01 });
            image.WriteData(0x12350, new byte[] { 0x02 });
            image.WriteData(0x100, new byte[] { 0x03 });
            Assert.Equal(new byte[] { 0x01 }, image.ReadData(0x12345, 1));
            Assert.Equal(new byte[] { 0x02 }, image.ReadData(0x12350, 1));
            Assert.Equal(new byte[] { 0x03 }, image.ReadData(0x100, 1));
        }

        [Fact]
        public void IntelHexFileReadsDataBehindBaseRecordAndEncodesAddresses()
        {
            // An extended linear address record of 0 is followed by three 2-byte data records at
            // 0, 2 and 4.
            var text = ":020000040000FA" + NL + ":020000001122CB" + NL + ":02000200334485" + NL + ":0200040055663F" + NL + ":00000001FF" + NL;
            var file = new AT.Utils.IntelHex.HexFile(text);
            Assert.True(file.TryGetByte(0, out var value));
            Assert.Equal(0x11, value);
            file.Encode();
            Assert.Equal(text, file.FileContent);
        }

        [Fact]
        public void TiTxtParseAndEncode()
        {
            // In TI-TXT, "@" lines set the address, data lines list hex bytes each followed by a
            // space, and "q" ends the file; the first block holds 16 + 2 = 18 bytes at 0xC000.
            var text = "@c000" + NL + "01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 " + NL + "11 12 " + NL
                       + "@ffe0" + NL + "AA BB " + NL + "q" + NL;
            var coder = new TiCoder(text);
            Assert.False(coder.HasError, coder.Error?.Message);
            Assert.Equal(2, coder.Content.Blocks.Count);
            Assert.Equal(0xC000u, coder.Content.Blocks[0].Address);
            Assert.Equal(18, coder.Content.Blocks[0].Data.Length);
            Assert.Equal(new byte[] { 0xAA, 0xBB }, coder.Content.Blocks[1].Data);
            coder.Encode();
            Assert.False(coder.HasError);
            // Both sides are lower-cased, so only the case of hex letters may differ from the
            // source.
            Assert.Equal(text.ToLowerInvariant(), coder.EncodedContent.ToLowerInvariant());
            // Text without the closing "q" must be rejected.
            Assert.True(new TiCoder("@c000" + NL + "01 02 " + NL).HasError);
        }

        [Fact]
        public void TiTxtWithCrLfDecodesAndKeepsBytesWrittenPastLastBlock()
        {
            // The input has CRLF line ends; a write at 0x20, past the two bytes at 0x10, must
            // still read back.
            var coder = new TiCoder("@0010\r\n01 02 \r\nq\r\n");
            Assert.False(coder.HasError, coder.Error?.Message);
            coder.Content.WriteBytes(0x20, new byte[] { 0x03 });
            Assert.Equal(new byte[] { 0x03 }, coder.Content.GetBytes(0x20, 1));
        }

        [Fact]
        public void DeviceTypeNamesRoundTrip()
        {
            // These cases expect a lower-case name with "_", " " or "." in place of "-" to
            // resolve, and "at-wmbus-16" to give AtWmbus162. An unknown name throws
            // ArgumentException, and one made only of separators throws ArgumentNullException.
            Assert.Equal("AT-WMBUS-05-1", DeviceTypeNameEncoder.GetName(DeviceTypes.AtWmbus051));
            Assert.Equal(DeviceTypes.AtWmbus051, DeviceTypeNameEncoder.GetDeviceType("at_wmbus 05.1"));
            Assert.Equal(DeviceTypes.AtWmbus162, DeviceTypeNameEncoder.GetDeviceType("at-wmbus-16"));
            Assert.Equal(DeviceTypes.Mp13010001, DeviceTypeNameEncoder.GetDeviceType("MP130 100-01"));
            Assert.Throws<ArgumentException>(() => DeviceTypeNameEncoder.GetDeviceType("no such meter"));
            Assert.Throws<ArgumentNullException>(() => DeviceTypeNameEncoder.GetDeviceType(" - "));
            Assert.Equal(TypeOfConfigurationSecurity.Limit, AT.Models.Devices.Helper.GetConfigurationSecurity(DeviceTypes.AtWmbus162, AtWmbus162.Basic));
        }

        [Fact]
        public void ParametersCreatedByHelper()
        {
            // Text is parsed by value type: "12.5" becomes a decimal, " true " with spaces becomes
            // true, and a date string becomes the DateTime parameter; "abc" for a numeric throws
            // ArgumentException.
            var numeric = Assert.IsType<Numeric>(ParametersHelper.CreateParameter(ValueTypes.Numeric, ParameterTypes.Volume, "12.5", "0/1", null, null));
            Assert.Equal(12.5m, numeric.Value);
            var bit = Assert.IsType<Bit>(ParametersHelper.CreateParameter(ValueTypes.Bit, ParameterTypes.ErrorCode, " true ", "0/2", 2, null));
            Assert.True(bit.Value);
            Assert.IsType<AT.Models.Parameters.DateTime>(ParametersHelper.CreateParameter(ValueTypes.DateTime, ParameterTypes.DeviceDate, "2024-05-01 10:00:00", "0/3", null, null));
            Assert.Throws<ArgumentException>(() => ParametersHelper.CreateParameter(ValueTypes.Numeric, ParameterTypes.Volume, "abc", "0/1", null, null));
        }
    }
}
