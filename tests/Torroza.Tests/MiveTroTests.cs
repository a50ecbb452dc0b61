/*
 * Round-trips the device's register and memory structures. Hand-built byte streams are decoded
 * with RegisterCoder or a structure's static Decode, checked field by field, then encoded back and
 * compared byte for byte. The tests also cover the filler that ends a register stream, unknown
 * ids, event record lengths, the optional 5-byte selection mask before a configuration body, and
 * stored versus current device events.
 */
using System;
using System.Linq;
using AT.Communication.Devices.MiveTro.Data;
using AT.Communication.Devices.MiveTro.Data.Memory;
using AT.Communication.Devices.MiveTro.Enums;
using AT.Communication.Devices.MiveTro.ManufacturerSpecificStructures;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Xunit;

namespace Torroza.Tests
{
    public class MiveTroTests
    {
        [Fact]
        public void RegisterStreamDecodesAndEncodesBack()
        {
            // Each register is its id byte followed by a little-endian payload: 0x39 0x30 0x00
            // 0x00 is 0x3039 = 12345, and 0x05 0x40 is 0x4005, whose top two bits give type 1 and
            // whose low bits give the value 5.
            var stream = new byte[]
            {
                (byte)Register.Volume, 0x39, 0x30, 0x00, 0x00,
                (byte)Register.SettingsNumber, 0x05, 0x40,
                (byte)Register.ProfileDay, 0x8F,
                (byte)Register.NoFlowThreshold, 1, 2, 3,
                (byte)Register.ProcessorTemperature, 25,
                (byte)Register.DeviceEvents, 0x09, 0x00, 0x30, 0x00,
            };
            var coder = new RegisterCoder();
            var regs = coder.Decode(stream, 0, stream.Length).ToList();

            // Six registers come back although only five are cast below; the DeviceEvents one is
            // covered only by the re-encode.
            Assert.Equal(6, regs.Count);
            Assert.Equal(12345u, ((Volume)regs[0]).Value);
            var settings = (SettingsNumber)regs[1];
            Assert.Equal((ushort)5, settings.Value);
            Assert.Equal((SettingsNumberType)1, settings.SettingsNumberType);
            var day = (ProfileDay)regs[2];
            Assert.Equal(15, day.Day);
            Assert.Equal(ProfileHour._23_59, day.Hour);
            Assert.Equal(3, ((NoFlowThreshold)regs[3]).MeasurementTime);
            Assert.Equal(25, ((ProcessorTemperature)regs[4]).Value);

            var encoded = new byte[stream.Length];
            coder.Encode(regs, encoded, 0);
            // Encode writes the ids as well as the payloads into the caller's buffer from the
            // given offset, so an exact match means every register rebuilt its full layout.
            Assert.Equal(stream, encoded);
        }

        [Fact]
        public void RegisterStreamStopsAtFillerAndRejectsUnknownIds()
        {
            var coder = new RegisterCoder();
            var stream = new byte[] { (byte)Register.ProfilePeriod, 7, 0x2F, 0xEE, 0xEE };
            // One register comes back: the bytes after the ProfilePeriod payload are taken as
            // filler, not as further register ids.
            Assert.Single(coder.Decode(stream, 0, stream.Length));
            // ToList forces the sequence to be walked, so the error for the unknown id 0x2B is
            // raised inside the lambda.
            Assert.Throws<InvalidOperationException>(() => coder.Decode(new byte[] { 0x2B, 0 }, 0, 2).ToList());
            Assert.Throws<InvalidOperationException>(() => coder.Encode(new object[] { "x" }, new byte[4], 0));
        }

        [Fact]
        public void AverageDurationPeriodEncodesItsValue()
        {
            var stream = new byte[] { (byte)Register.AverageDurationPeriod, 30 };
            var coder = new RegisterCoder();
            var encoded = new byte[stream.Length];
            coder.Encode(coder.Decode(stream, 0, stream.Length), encoded, 0);
            Assert.Equal(stream, encoded);
        }

        [Fact]
        public void EventRecordsAreSteppedOverByTheirOwnLength()
        {
            // Battery power overflow (7 bytes), autotest event (17), working days remaining (4), then a processor temperature.
            var stream = new byte[33];
            // Record lengths exclude the id byte. The battery payload fills offsets 1 to 7, so
            // 0x10 0x0E at 4 and 5 gives a duration of 0x0E10 = 3600, and the autotest id sits at
            // 8.
            stream[0] = (byte)Register.BatteryPowerOverflowEvent; stream[4] = 0x10; stream[5] = 0x0E;
            // The autotest payload runs from 9 to 25, so byte 15 is its seventh payload byte and
            // holds the count 4.
            stream[8] = (byte)Register.AutotestEvent; stream[15] = 4;
            // The next id sits at 26, where 0x10 0x27 is 0x2710 = 10000; its 4-byte payload ends
            // at 30, leaving 31 for the temperature.
            stream[26] = (byte)Register.WorkingDaysRemaining; stream[27] = 0x10; stream[28] = 0x27;
            stream[31] = (byte)Register.ProcessorTemperature; stream[32] = 25;
            var regs = new RegisterCoder().Decode(stream, 0, stream.Length).ToList();
            Assert.Equal(3600u, ((BatteryPowerOverflowEventData)regs[0]).Duration);
            Assert.Equal(4, ((AutotestEventData)regs[1]).Count);
            Assert.Equal(10000u, ((WorkingDaysRemaining)regs[2]).Value);
            Assert.Equal(25, ((ProcessorTemperature)regs[3]).Value);
        }

        [Fact]
        public void MemoryDateEncodesTheLayoutDecodeReads()
        {
            var date = new DateTime(2023, 11, 28, 21, 45, 0);
            var buffer = new byte[5];
            // The register takes five bytes, one id and four payload; the summer-time flag is set
            // so the decode can show it survives.
            new RegisterCoder().Encode(new object[] { new MemoryDate3(date, true, 0) }, buffer, 0);

            Assert.Equal((byte)Register.MemoryDate3, buffer[0]);
            var decoded = MemoryDateBase.Decode(buffer, 1);
            Assert.Equal(date, decoded.Date);
            Assert.True(decoded.IsSummerTime);
        }

        /// <summary>
        /// Builds the 160-byte configuration body without the selection mask, with fields at fixed
        /// offsets and every other byte zero.
        /// </summary>
        static byte[] ConfigurationBlock()
        {
            var block = new byte[160];
            block[0] = 0x34; block[1] = 0x92;                     // settings number 0x1234, type 2
            block[2] = 0x78; block[3] = 0x56; block[4] = 0x34; block[5] = 0x12; // BCD 12345678
            block[18] = 0x10; block[19] = 0x27;                   // volume 10000
            block[23] = (byte)AT.Communication.Devices.MiveTro.Enums.WorkMode.NormalMode;
            block[24] = 4; block[25] = 0xF6;                      // exploitation profile, -10 dBm
            block[53] = (byte)Register.Volume; block[54] = (byte)Register.Flow;
            for (int i = 0; i < 16; i++) block[104 + i] = (byte)(0xA0 + i);
            block[120] = 0x8A; block[121] = 0x05;
            block[126] = 9; block[127] = 8; block[128] = 7;
            block[129] = 6; block[130] = 5;
            block[150] = 11; block[151] = 24;
            new byte[] { 5, 30, 12, 15, 6, 6, 24, 0 }.CopyTo(block, 152);
            return block;
        }

        [Fact]
        public void ConfigurationBlockDecodesAndEncodesBack()
        {
            var block = ConfigurationBlock();
            // The false argument reads a bare 160-byte body with no leading mask.
            var cfg = Configuration.Decode(block, 0, false);

            Assert.Equal((ushort)0x1234, cfg.SettingsNumber);
            Assert.Equal((SettingsNumberType)2, cfg.SettingsNumberType);
            Assert.Equal(12345678u, cfg.MeasurementDeviceFactoryNumber);
            Assert.Equal(10000u, cfg.Volume);
            Assert.Equal(-10, cfg.RadioExploitationProfile.Power);
            Assert.True(cfg.Mbus[0] == Register.Volume && cfg.Mbus[1] == Register.Flow);
            Assert.Equal(10, cfg.ProfileDay.Day);
            Assert.Equal(5, cfg.ProfileSize.Size);
            Assert.Equal(7, cfg.NoFlowThreshold.MeasurementTime);
            Assert.Equal(5, cfg.MinFlowThreshold.VolumeThreshold);
            Assert.Equal(new DateTime(2024, 6, 15, 12, 30, 5), cfg.Time.DayTimeAndDate);

            var encoded = cfg.Encode();
            // Encode puts the 5-byte mask first, so 5 plus the 160-byte body gives 165 and the
            // body is compared after Skip(5).
            Assert.Equal(165, encoded.Length);
            Assert.Equal(block, encoded.Skip(5).ToArray());

            // Read back with the flag set, the mask Encode wrote must equal the decoded one, and
            // the body must re-encode the same.
            var again = Configuration.Decode(encoded, 0, true);
            Assert.Equal(cfg.ConfigurationDataSelectionSettings, again.ConfigurationDataSelectionSettings);
            Assert.Equal(block, again.Encode().Skip(5).ToArray());
        }

        [Fact]
        public void FlaggedConfigurationCarriesOnlySelectedSettings()
        {
            var flagged = new byte[165];
            var mask = ConfigurationDataSelectionSettings.Volume | ConfigurationDataSelectionSettings.Time;
            // The flag set is carried as the first five bytes BitConverter gives for the long,
            // placed ahead of the body.
            BitConverter.GetBytes((long)mask).Take(5).ToArray().CopyTo(flagged, 0);
            ConfigurationBlock().CopyTo(flagged, 5);

            var cfg = Configuration.Decode(flagged, 0, true);
            Assert.Equal(mask, cfg.ConfigurationDataSelectionSettings);
            Assert.Null(cfg.NoFlowThreshold);
            // Only the selected settings are written: 5 mask bytes, 4 for the volume and 8 for the
            // time, 17 in all.
            Assert.Equal(5 + 4 + 8, cfg.Encode().Length);

            cfg.ResetSettingsNumber();
            Assert.True(cfg.ConfigurationDataSelectionSettings.HasFlag(ConfigurationDataSelectionSettings.SettingsNumber));
            // With the flag set, a buffer one byte short of 165 is refused.
            Assert.Throws<ArgumentException>(() => Configuration.Decode(new byte[164], 0, true));
        }

        [Fact]
        public void ClonedConfigurationKeepsTheSettingsNumberType()
        {
            var cfg = Configuration.Decode(ConfigurationBlock(), 0, false);
            // Cloning with null arguments must re-encode to the same bytes, settings number type
            // included.
            Assert.Equal(cfg.Encode(), cfg.Clone(null, null, null).Encode());
        }

        [Fact]
        public void FactoryRecordDecodesAndEncodesBack()
        {
            var record = new byte[45];
            for (int i = 0; i < record.Length; i++) record[i] = (byte)(i * 7 + 1);
            record[34] = 0xFE;
            // Pid is the first four bytes and the AES key is bytes 14 to 29; 0xFE at 34 is a
            // signed temperature offset of -2.
            var factory = Factory.Decode(record, 0);

            Assert.Equal(BitConverter.ToUInt32(record, 0), factory.Pid);
            Assert.Equal(record.Skip(14).Take(16), factory.AesKey);
            Assert.Equal(-2, factory.TemperatureOffset);

            var encoded = new byte[45];
            factory.Encode(encoded, 0);
            Assert.Equal(record, encoded);
        }

        [Fact]
        public void DeviceEventsSplitIntoStoredAndCurrent()
        {
            // The four bytes decode into two flag sets, with MagneticField in both, and Encode
            // must rebuild the same four bytes from them.
            var events = DeviceEvents.Decode(new byte[] { 0x09, 0x01, 0x52, 0x13 }, 0);

            Assert.Equal(Events.MagneticField | Events.NoFlow | Events.ProcessorReset | Events.LegalizationRequired, events.StoredEvents);
            Assert.Equal(Events.MagneticField | Events.DeviceRemoved | Events.MinFlow | Events.MaxFlow | Events.MinimumTemperatureExceeded, events.CurrentEvents);

            var encoded = new byte[4];
            events.Encode(encoded, 0);
            Assert.Equal(new byte[] { 0x09, 0x01, 0x52, 0x13 }, encoded);
        }
    }
}
