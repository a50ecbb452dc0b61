/*
 * Tests the wireless M-Bus retransmitter decoding and the GSM module's register read command and
 * answer. Relayed builds a frame from the retransmitter's header, a manufacturer block and the
 * meter's data. The tests check that the retransmitter manager unwraps only a complete 0xB6 block
 * into the meter's own frame, and that it lists 0xB7 headers. The register tests encode a read
 * request and parse an answer into typed register values, and expect an error when a register's
 * length is wrong.
 */
using System;
using System.Linq;
using AT.Communication.Devices.Tcp.APT_VERTI_2.Registers;
using AT.Communication.Devices.Wmbus.Retransmitters.Data;
using AT.Communication.Protocols.Wmbus.Data;
using Xunit;
using WmbusFrame = AT.Communication.Protocols.Wmbus.Frame;
using Verti2Codes = AT.Communication.Devices.Tcp.APT_VERTI_2.RegisterCodes;
using Verti2Request = AT.Communication.Protocols.APT_VERTI_2.Commands.Commands.ReadRegisters;
using Verti2Answer = AT.Communication.Protocols.APT_VERTI_2.Commands.Answers.ReadRegisters;

namespace Torroza.Tests
{
    public class ConverterDevicesTests
    {
        // L, C, M field of the retransmitter, its address (id, version, type)
        static readonly byte[] RelayHeader = { 0, 0x44, 0x01, 0x06, 0x78, 0x56, 0x34, 0x12, 0x01, 0x07 };
        // CI 0x7A, access number, status, configuration (no encryption), one 8-bit volume record
        static readonly byte[] InnerData = { 0x7A, 0x21, 0x00, 0x00, 0x00, 0x01, 0x13, 0x2A };

        static WmbusFrame Relayed(params byte[] manufacturerBlock)
        {
            var data = RelayHeader.Concat(manufacturerBlock).Concat(InnerData).ToArray();
            // The first byte is set to the count of the bytes after it. For example, with the
            // 10-byte header, an 8-byte block and 8 data bytes the frame has 26 bytes, so this
            // gives 25.
            data[0] = (byte)(data.Length - 1);
            return new WmbusFrame(data, false);
        }

        [Fact]
        public void RelayedFrameUnwrapsIntoTheMetersFrame()
        {
            // 0xB6 block: configuration length 6, the last two configuration bytes are the meter's M field
            var frame = Relayed(0xB6, 6, 0x10, 0x20, 0x30, 0x40, 0x2D, 0x2C);
            var inner = new RetransmitterManager().GetOrginalFrame(frame);

            Assert.NotNull(inner);
            var expected = RelayHeader.Concat(InnerData).ToArray();
            expected[0] = (byte)(expected.Length - 1);
            // The expected frame is the header plus the inner data, with the length recounted (18
            // bytes give 17) and bytes 2 and 3 replaced by the meter's M field from the block.
            expected[2] = 0x2D; expected[3] = 0x2C;
            Assert.Equal(expected, inner.GetEncodedData(false));
            Assert.Equal(CiFieldTypes.ResponseFromDevice_0x7A, inner.ApplicationData.CiField);
        }

        [Fact]
        public void OnlyAWholeB6BlockIsUnwrapped()
        {
            var manager = new RetransmitterManager();
            // configuration length beyond the data, and a 0xB7 block, give no inner frame
            Assert.Null(manager.GetOrginalFrame(Relayed(0xB6, 60, 0x10, 0x20, 0x30, 0x40, 0x2D, 0x2C)));
            Assert.Null(manager.GetOrginalFrame(Relayed(0xB7, 6, 0x10, 0x20, 0x30, 0x40, 0x2D, 0x2C)));
        }

        [Fact]
        public void RelayHeadersWithAB7BlockAreListed()
        {
            // the retransmitter's header, then a 0xB7 block with configuration length 2
            var result = new RetransmitterManager().GetResult(RelayHeader.Concat(new byte[] { 0xB7, 2, 0x10, 0x20 }).ToArray());

            Assert.IsType<AT.Communication.Devices.Wmbus.Retransmitters.Data.Header.HeaderB7.HeaderB7>(Assert.Single(result.RetransmitterHeadersData));
        }
    
        [Fact]
        public void GsmModuleReadRegistersRequestAndAnswerDecodeIntoRegisterValues()
        {
            var request = new Verti2Request(new[] { Verti2Codes.FactoryNumber, Verti2Codes.Apn, Verti2Codes.Rssi });
            // The request is expected to carry one byte per register code, in the order given.
            Assert.Equal(new byte[] { 0x01, 0x21, 0x32 }, request.EncodedData);

            // status Ok, then number, length, data for each register
            var answer = new Verti2Answer(new byte[] { 0x00, 0x01, 4, 0x78, 0x56, 0x34, 0x12,
                0x21, 9, (byte)'i', (byte)'n', (byte)'t', (byte)'e', (byte)'r', (byte)'n', (byte)'e', (byte)'t', 0,
                0x32, 1, 0xB5 });
            // The answer is expected to parse without error. It holds three registers, each
            // written as number, length and data.
            Assert.False(answer.HasError);
            var registers = answer.Registers.ToDictionary(r => r.Number);
            // The four data bytes are expected to read least significant first.
            Assert.Equal(0x12345678u, ((FactoryNumber)registers[0x01]).Value);
            // Nine bytes are given for the APN, and the expected value leaves out the trailing
            // zero.
            Assert.Equal("internet", ((Apn)registers[0x21]).Value);
            // The single byte is expected to read as a signed value.
            Assert.Equal((sbyte)-75, ((Rssi)registers[0x32]).Value);
        }

        [Fact]
        public void GsmModuleAnswerWithAWrongRegisterLengthIsAnError()
        {
            // The factory number register declares five data bytes here, where the other test
            // reads four, and the answer must report an error.
            var answer = new Verti2Answer(new byte[] { 0x00, 0x01, 5, 0x78, 0x56, 0x34, 0x12, 0x00 });
            Assert.True(answer.HasError);
        }
    }
}
