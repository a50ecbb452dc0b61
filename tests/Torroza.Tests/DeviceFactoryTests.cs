/*
 * Tests the device factory and the decoding of wM-Bus telegrams for one water meter terminal type.
 * Telegrams are built in code from Header, a 0x7A byte with access number 0x21, two configuration
 * bytes and a data block, after which the length byte is patched. WithBlockCrcs adds the
 * link-layer CRCs where a test passes the telegram as it comes over the air. The plaintext block
 * from T1Block and its encrypted copy under Key must both decode to the same volume. The route
 * test builds a handheld file with HandheldDatabaseTests' helpers.
 */
using System;
using System.IO;
using System.Linq;
using Apt.OmsFrame.Decoder;
using AT.Communication.Devices;
using AT.Communication.Protocols.Wmbus;
using AT.Enums;
using AT.Models.Devices;
using AT.Platforms.Cryptography;
using AT.Communication.Protocols.BT1.Commands.Answers;
using Torroza.Core.Devices;
using Torroza.Terminals.WindowsMobile.Database;
using Torroza.Terminals.WindowsMobile.Database.Models;
using Xunit;
using HandheldDatabase = Torroza.Terminals.WindowsMobile.Database.Database;
using EventTypes = AT.Models.Events.Types;
using ParameterTypes = AT.Models.Parameters.Types;
using Wmbus161 = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;

namespace Torroza.Tests
{
    public class DeviceFactoryTests
    {
        /// <summary>
        /// The same key appears in the OpenSSL command below. Inverting every one of its bits
        /// produces the wrong key used later.
        /// </summary>
        static readonly byte[] Key = { 0x00, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88, 0x99, 0xAA, 0xBB, 0xCC, 0xDD, 0xEE, 0xFF };

        // L, C (SND_NR), M "APA", A: radio 12345678, SW 5, HW 7 (water)
        static readonly byte[] Header = { 0, 0x44, 0x01, 0x06, 0x78, 0x56, 0x34, 0x12, 0x05, 0x07 };

        // The AT-WMBUS-16-1 T1 block after the short header, 32 bytes: the idle fillers that open
        // an encrypted block, the manufacturer-specific DIF, clock 15.03.2024 10:20 (Friday), events (stored: magnetic
        // field), register 0x10 volume 12345 pulses, empty-register fillers, CRC over it from the DIF.
        internal static byte[] T1Block()
        {
            // Fifteen given bytes and fifteen 0xFF fillers make 30 bytes. The CRC over the 28
            // bytes from index 2 adds two more, giving the 32-byte block.
            var block = new byte[] { 0x2F, 0x2F, 0x0F, 0x94, 0x4F, 0xA3, 0x18, 0x01, 0x00, 0x00, 0x10, 0x00, 0x00, 0x30, 0x39 }
                .Concat(Enumerable.Repeat((byte)0xFF, 15)).ToArray();
            // The first two fillers stay outside the CRC, which covers only the bytes from the DIF
            // on.
            return block.Take(2).Concat(new AT.Checksum.Crc16Wmbus().AppendCrc(block.Skip(2).ToArray())).ToArray();
        }

        internal static byte[] Telegram(byte[] configuration, byte[] data)
        {
            var telegram = Header.Concat(new byte[] { 0x7A, 0x21, 0x00 }).Concat(configuration).Concat(data).ToArray();
            // The length byte counts every byte after itself. For the plaintext tests that is 10
            // header bytes, 3, 2 and 32, which is 47 bytes, so L is 46.
            telegram[0] = (byte)(telegram.Length - 1);
            return telegram;
        }

        [Fact]
        public void FactoryGivesTheDriverOfATypeAndTheDriverKnowsItsTelegrams()
        {
            var device = DeviceBase.GetDevice(SoftwareType.Client, Types.AtWmbus161, new Aes(), Key);

            // IsType also returns the instance cast to the driver type, so its members can be set.
            var terminal = Assert.IsType<Wmbus161.Device>(device);
            terminal.RadioNumber = 12345678;
            // The telegram is parsed here only to obtain a header with the HW and SW bytes.
            var header = new Frame(Telegram(new byte[2], T1Block()), false).Header;
            // A match needs the HW byte, the SW byte and the radio number. Changing only the HW
            // byte to 0x08 fails it.
            Assert.True(terminal.IsMatched(header.Hw, header.Sw, 12345678));
            Assert.False(terminal.IsMatched(0x08, header.Sw, 12345678));
            // A type with no driver makes the factory throw instead of returning null.
            Assert.Throws<ArgumentOutOfRangeException>(() => DeviceBase.GetDevice(SoftwareType.Client, Types.Unknown, new Aes(), Key));
        }

        [Fact]
        public void WaterMeterTelegramDecodesIntoVolumeDateAndAlarms()
        {
            var terminal = (Wmbus161.Device)DeviceBase.GetDevice(SoftwareType.Client, Types.AtWmbus161, new Aes(), Key);
            terminal.RadioNumber = 12345678;

            // Decode receives the block without its two leading fillers, so the data begins at the
            // DIF.
            terminal.Decode(new Frame(Telegram(new byte[2], T1Block().Skip(2).ToArray()), false));

            // The decoder's error is shown as the message when decoding failed.
            Assert.True(!terminal.HasError, terminal.Error?.ToString());
            // The reference time is five minutes after the meter's clock. The read date must come
            // from the clock in the block, not from this argument.
            var read = terminal.GetReads(new DateTime(2024, 3, 15, 10, 25, 0)).First();
            Assert.Equal(new DateTime(2024, 3, 15, 10, 20, 0), read.ReadDate);
            // 12345 pulses come out as 12.345, so the volume is the pulse count divided by 1000.
            Assert.Equal(12.345m, read.Parameters.OfType<AT.Models.Parameters.Numeric>().Single(p => p.Type == ParameterTypes.FlowVolume).Value);
            var magnet = read.Events.Single(e => e.Type == EventTypes.MagneticField);
            Assert.True(magnet.Occurred);
        }

        // T1Block() encrypted with Key in OMS security mode 5 (AES-128-CBC, IV = M field, A field,
        // 8 x access number 0x21), computed outside the project with OpenSSL
        // (openssl enc -aes-128-cbc -nopad -K 00112233445566778899AABBCCDDEEFF -iv 01067856341205072121212121212121).
        static readonly byte[] EncryptedT1Block =
        {
            0xBD, 0x2F, 0xA6, 0xAD, 0xF6, 0x45, 0x61, 0x57, 0x49, 0x4C, 0x10, 0x5A, 0xB5, 0x8C, 0xF4, 0xD1,
            0x58, 0x98, 0x1C, 0x1D, 0x51, 0xCE, 0xC7, 0xF0, 0xB3, 0xF7, 0xE0, 0xDC, 0xDF, 0x2D, 0xD4, 0x9C
        };

        // Link layer format A: a CRC after the first 10 bytes and after every 16 bytes.
        internal static byte[] WithBlockCrcs(byte[] telegram)
        {
            var crc = new AT.Checksum.Crc16Wmbus();
            // For a 47-byte telegram: the first 10 bytes get a CRC, then the slices at 10, 26 and
            // 42 (16, 16 and 5 bytes) each get one. That adds 8 bytes, for 55 in all.
            var result = crc.AppendCrc(telegram.Take(10).ToArray()).ToList();
            for (int i = 10; i < telegram.Length; i += 16)
                result.AddRange(crc.AppendCrc(telegram.Skip(i).Take(16).ToArray()));
            return result.ToArray();
        }

        [Fact]
        public void EncryptedTelegramDecodesWithItsKeyOnly()
        {
            // Unlike the plaintext tests, this telegram has configuration bytes 0x20 0x05 and
            // link-layer CRCs.
            var telegram = WithBlockCrcs(Telegram(new byte[] { 0x20, 0x05 }, EncryptedT1Block));
            var decoder = new FrameDecoder();

            // Takes the radio number, the type id, the raw telegram, the key and the reference
            // time, and returns the decoded reads.
            var reads = decoder.GetDeviceReads(12345678, (int)Types.AtWmbus161, telegram, Key, new DateTime(2024, 3, 15, 10, 25, 0));

            Assert.Equal(12.345m, reads[0].Parameters.OfType<AT.Models.Parameters.Numeric>().Single(p => p.Type == ParameterTypes.FlowVolume).Value);
            var wrongKey = Key.Select(b => (byte)~b).ToArray();
            // The wrong key gives an empty result rather than an exception.
            Assert.Empty(decoder.GetDeviceReads(12345678, (int)Types.AtWmbus161, telegram, wrongKey, new DateTime(2024, 3, 15, 10, 25, 0)));
        }
    
        [Fact]
        public void RouteFromAHandheldFileFindsAndReadsTheMeterOfARelayedTelegramAndRefusesDuplicates()
        {
            // The handheld database's engine must be loadable before the file below is opened.
            HandheldDatabaseTests.CopySqliteEngine();
            var dir = Path.Combine(Path.GetTempPath(), "route-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            try
            {
                // what the converter relays while listening: command, AFC, RSSI, then the telegram
                Func<byte[], PsionCmdListienWmbus> relayed = t => new PsionCmdListienWmbus(new Aes(), new byte[] { 0xC0, 0, 0, 0xB0 }.Concat(t).ToArray());
                // The plaintext telegram in its framed form with the link-layer CRCs.
                var telegram = WithBlockCrcs(Telegram(new byte[2], T1Block().Skip(2).ToArray()));
                // A file with two meters of this type on the default radio numbers, of which
                // 12345678 is the meter "W1".
                using (var db = new HandheldDatabase(HandheldDatabaseTests.CreateDatabase(dir, (int)Types.AtWmbus161), new Version(1, 8, 8)))
                {
                    db.Load();
                    var route = new Route(db.DataSet.Tables["Route"].Rows.Cast<DataSet.RouteRow>().Single());
                    var heard = relayed(telegram);

                    // Find matches the relayed telegram's radio number to the route's meter row.
                    var meter = route.Find(heard);
                    Assert.Equal("W1", meter.DataRow.SerialNumber);
                    // The meter's driver decodes the frame carried inside the relayed command.
                    meter.WmbusDevice.Decode(heard.WmbusFrame);
                    Assert.Equal(12.345m, meter.WmbusDevice.GetReads(new DateTime(2024, 3, 15, 10, 25, 0))[0].Parameters.OfType<AT.Models.Parameters.Numeric>().Single(p => p.Type == ParameterTypes.FlowVolume).Value);
                    // radio 12345679 is on no route
                    Assert.Null(route.Find(relayed(WithBlockCrcs(Telegram(new byte[2], T1Block().Skip(2).ToArray()).Select((x, i) => i == 4 ? (byte)0x79 : x).ToArray()))));
                }
                // Both meters get the same radio number, so building the Route throws
                // DuplicateDevicesException.
                using (var db = new HandheldDatabase(HandheldDatabaseTests.CreateDatabase(dir, (int)Types.AtWmbus161, 12345678, 12345678), new Version(1, 8, 8)))
                {
                    db.Load();
                    Assert.Throws<DuplicateDevicesException>(() => new Route(db.DataSet.Tables["Route"].Rows.Cast<DataSet.RouteRow>().Single()));
                }
            }
            finally
            {
                // Removes the folder and every file created in it.
                Directory.Delete(dir, true);
            }
        }
    }
}
