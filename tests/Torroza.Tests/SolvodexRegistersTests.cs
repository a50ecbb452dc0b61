/*
 * Decodes wireless M-Bus frames into the registers of the SOLVODEX_NA_1 collection and encodes one
 * register back into a record. Frame builds a short frame with a fixed header, appends the given
 * records and decodes the application data. Collection creates a client-side register set whose
 * decoded values are read back by register code. The tests cover three record types, a calibration
 * record round trip, and an Error that reflects only the most recent Decode.
 */
using System;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Registers.Coders;
using AT.Enums;
using Xunit;
using Solvodex = AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1;

namespace Torroza.Tests
{
    public class SolvodexRegistersTests
    {
        // L, C, M, A (12345678), version, device type, then CI 0x78 (no header) and the records.
        static Frame Frame(params byte[] records)
        {
            // The 11 header bytes are followed by the records, so a single 6-byte record gives a
            // 17-byte frame.
            var f = new byte[11 + records.Length];
            // The length byte counts every byte after itself, so that 17-byte frame starts with
            // 16.
            new byte[] { (byte)(f.Length - 1), 0x44, 0x01, 0x06, 0x78, 0x56, 0x34, 0x12, 0x04, 0x07, 0x78 }.CopyTo(f, 0);
            records.CopyTo(f, 11);
            var frame = new Frame(f, false);
            // Application data is decoded here, so the frame handed to Decode already has its
            // records parsed.
            frame.DecodeApplicationData();
            return frame;
        }

        static Solvodex.RegistersCollection Collection()
        {
            // UnsupportedRegisters is passed alongside the client software type for registers the
            // collection does not handle itself.
            return new Solvodex.RegistersCollection(SoftwareType.Client, new UnsupportedRegisters());
        }

        [Fact]
        public void FrameRecordsDecodeIntoTheRegistersTheirValueTypesName()
        {
            var registers = Collection();

            registers.Decode(Frame(
                0x0C, 0x78, 0x78, 0x56, 0x34, 0x12,         // fabrication number, 8 BCD digits: 12345678
                0x04, 0x6D, 0x1E, 0x0E, 0x2F, 0x34,         // date and time, type F: 2025-04-15 14:30
                0x04, 0xFD, 0x11, 0x40, 0xE2, 0x01, 0x00)); // customer number 123456

            Assert.Null(registers.Error);
            Assert.Equal(12345678u, ((Solvodex.Registers.FabricationNo)registers.GetReadRegister(Solvodex.RegisterCodes.FabricationNo)).Value);
            Assert.Equal(new DateTime(2025, 4, 15, 14, 30, 0), ((Solvodex.Registers.ClockMbus4B)registers.GetReadRegister(Solvodex.RegisterCodes.ClockMbus4B)).Value);
            Assert.Equal(123456u, ((Solvodex.Registers.CustomerNumber)registers.GetReadRegister(Solvodex.RegisterCodes.CustomerNumber)).Value);
            // A register with no record in the frame comes back as null rather than as a default
            // value.
            Assert.Null(registers.GetReadRegister(Solvodex.RegisterCodes.ClockMbus2B));
        }

        [Fact]
        public void CalibrationWrittenAsManufacturerRecordReadsBackThroughTheCollection()
        {
            // GetOrCreateRegister gives a register to encode into without any frame having been
            // decoded.
            var calibration = (Solvodex.Registers.Calibration)Collection().GetOrCreateRegister(Solvodex.RegisterCodes.Calibration);

            // Encode reports success as a bool, and the two calibration values are kept as signed
            // numbers.
            Assert.True(calibration.Encode(new Solvodex.Registers.Data.Calibration { Broadcasting = -2, Receiving = 300 }));
            var record = calibration.Parameter.ToArray(true);
            // 32-bit manufacturer-specific record, the register number as its VIFE, both values
            // signed and low byte first.
            Assert.Equal(new byte[] { 0xFE, 0xFF, 0x2C, 0x01 }, calibration.Data);
            Assert.Equal(0x04, record[0]);
            Assert.Equal(0xFF, record[1]);
            // The top bit of a VIFE byte is the M-Bus extension flag, so it is masked off before
            // comparing with the register code.
            Assert.Equal(Solvodex.RegisterCodes.Calibration, (byte)(record[2] & 0x7F));

            var registers = Collection();
            // The record built by the register is decoded in a fresh collection, so the values
            // come only from the frame.
            registers.Decode(Frame(record));

            Assert.Null(registers.Error);
            var read = (Solvodex.Registers.Calibration)registers.GetReadRegister(Solvodex.RegisterCodes.Calibration);
            Assert.Equal(-2, read.Value.Broadcasting);
            Assert.Equal(300, read.Value.Receiving);
        }

        [Fact]
        public void ErrorTellsOfTheLastFrameOnly()
        {
            var registers = Collection();
            // The record's header promises more data than the frame holds, so decoding sets Error.
            registers.Decode(Frame(0x04, 0x13, 0x39)); // a record cut short
            Assert.NotNull(registers.Error);

            registers.Decode(Frame(0x0C, 0x78, 0x78, 0x56, 0x34, 0x12));
            // A well-formed frame decoded afterwards clears the earlier error instead of keeping
            // it.
            Assert.Null(registers.Error);
        }
    }
}
