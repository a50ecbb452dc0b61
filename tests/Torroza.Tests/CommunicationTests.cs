/*
 * Round-trip tests for several protocol codecs. They cover wM-Bus OMS telegrams with and without
 * AES, single record field decoders, checksums, framed command and answer protocols, register
 * decoding, and a transaction with acknowledgement. Most tests encode a message, feed its
 * EncodedData to a fresh decoder and compare fields. Distinct multi-byte values are used so that
 * byte-order or truncation errors show. The static Key and Records are shared by the telegram
 * helpers. EncodeTelegram builds a MeterFrame. DecodeTelegram checks the header for errors before
 * the application data is decoded, and leaves payload errors for the caller to inspect. The
 * acknowledged transaction test drives a fake data source one byte at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Checksum;
using AT.Checksum;
using AT.Communication.Exceptions;
using AT.Platforms.Cryptography;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Xunit;
using OmsData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
using Bt1 = AT.Communication.Protocols.BT1;
using Na1 = AT.Communication.Protocols.APT_WMBUS_NA_1;
using Verti1 = AT.Communication.Protocols.APT_VERTI_1;
using Verti2 = AT.Communication.Protocols.APT_VERTI_2;
using Elv = AT.Communication.Protocols.AT_ELVEFEN_GSM_01;
using K06 = AT.Communication.Protocols.AT_WMBUS_06;
using Prog16 = AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands;

namespace Torroza.Tests
{
    public class CommunicationTests
    {
        // A meter's SND-NR telegram with a short application header (CI 0x7A).
        class MeterFrame : AT.Communication.Protocols.Wmbus.Oms.Frame
        {
            /// <summary>
            /// Fixed header arguments, so every telegram built by EncodeTelegram carries the same
            /// link-layer header.
            /// </summary>
            public MeterFrame(OmsData.ShortHeaderApplicationData data)
                : base(CFieldTypes.SndNr, new byte[] { 0x78, 0x56, 0x34, 0x12 }, 0x07, 0x01, "APT", data, true) { }
        }

        #region APT_WMBUS_NA_1 field numbers and event codes

        [Fact]
        public void Na1FieldsCarryTheirOwnNumbers()
        {
            var registers = new AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.RegistersCollection();
            // Each field's Number is looked up in the register collection, and the register
            // returned must be exactly that field's class.
            foreach (var field in new Na1.Fields.Bases.FieldBase[] { new Na1.Fields.VolumeDuringTheDayThreshold(), new Na1.Fields.VolumeDuringPeriodThreshold(), new Na1.Fields.TotalTransmissionsCount() })
                Assert.IsType(field.GetType(), registers.GetOrCreateRegister(field.Number));
            // The enum values must equal the Number reported by the matching field classes.
            Assert.Equal(new byte[] { (byte)Na1.FieldsNumbers.Version, (byte)Na1.FieldsNumbers.Type, (byte)Na1.FieldsNumbers.CurrentTipPosition },
                new byte[] { new Na1.Fields.Version().Number, new Na1.Fields.Type().Number, new Na1.Fields.TipPosition().Number });
        }

        [Fact]
        public void Na1RotationEventKeepsItsOwnCode()
        {
            var registers = new AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.RegistersCollection();
            // A different event is created first, so the next check shows that creating one code's
            // event does not change the class returned for another code.
            registers.GetOrCreateEvent(Na1.Data.ResetEventsCodes.MaximumSpeedRotationExceeded);
            Assert.IsType<Na1.Fields.Data.Events.IncorrectWorkTimeTemperature>(registers.GetOrCreateEvent(Na1.Data.ResetEventsCodes.IncorrectTemperature));
        }

        #endregion

        /// <summary>
        /// Bytes 1 to 16 give a 16-byte key, the AES-128 key length.
        /// </summary>
        static readonly byte[] Key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();

        // Volume in litres (VIF 0x13: 10^-3 m3) as a 32-bit integer: 12345.
        static byte[] Records => new byte[] { 0x04, 0x13, 0x39, 0x30, 0x00, 0x00 };

        static byte[] EncodeTelegram(EncryptionModes mode, byte[] records = null)
        {
            // Unencrypted telegrams declare zero encrypted blocks; the encrypted modes declare one
            // 16-byte block.
            var conf = new ConfigurationField { EncryptionMode = mode, NumberOfEncryptedBlocks = (byte)(mode == EncryptionModes.NoEncryption ? 0 : 1) };
            // A null records argument falls back to the single default volume record.
            var app = new OmsData.ShortHeaderApplicationData(CiFieldTypes.ResponseFromDevice_0x7A, 0x21, 0x00, conf,
                new ParametersCollection(records ?? Records), new Aes(), Key);
            var frame = new MeterFrame(app);
            frame.Encode();
            // Passing the exception as the message makes a failing assert show the encoder's own
            // error.
            Assert.False(frame.HasError, frame.Exception?.ToString());
            return frame.EncodedData;
        }

        static AT.Communication.Protocols.Wmbus.Oms.Frame DecodeTelegram(byte[] telegram, byte[] key)
        {
            // The constructor decodes only the frame header, which is asserted error-free here.
            // DecodeApplicationData runs afterwards and its errors are not asserted, so callers
            // can inspect a wrong-key failure.
            var frame = new AT.Communication.Protocols.Wmbus.Oms.Frame(telegram, new Aes(), key);
            Assert.False(frame.HasError, frame.Exception?.ToString());
            frame.DecodeApplicationData();
            return frame;
        }

        [Fact]
        public void WmbusTelegramDecodesToValueAndUnit()
        {
            var telegram = EncodeTelegram(EncryptionModes.NoEncryption);
            // An unencrypted telegram needs no key.
            var frame = DecodeTelegram(telegram, null);
            Assert.Equal("APT", frame.Header.MField);
            var p = frame.ApplicationData.Parameters.Parameters.First();
            Assert.Equal(12345m, (decimal)p.DataValue);
            Assert.Equal(Units.VolumeL, p.VIB.Unit);
            // VIF 0x13 is already in litres (10^-3 m3), so the unit is expected to be VolumeL with
            // no further scaling.
            Assert.Equal(1m, p.VIB.Multiplier);
        }

        [Fact]
        public void AesMode5TelegramNeedsTheRightKey()
        {
            var telegram = EncodeTelegram(EncryptionModes.AesCbcVZmienny);
            var frame = DecodeTelegram(telegram, Key);
            Assert.False(frame.HasError, frame.Exception?.ToString());
            Assert.Equal(12345m, (decimal)frame.ApplicationData.Parameters.Parameters.First().DataValue);

            // The header still decodes with a different key. Only the application data fails, and
            // the frame then carries HasError and the exception instead of throwing.
            var wrong = DecodeTelegram(telegram, new byte[16]);
            Assert.True(wrong.HasError);
            // Assert.IsType needs exactly AtException, whose ErrorCode must mark the key as the
            // cause.
            Assert.Equal(AtErrorCodes.InvalidEncryptionKey, Assert.IsType<AtException>(wrong.Exception).ErrorCode);
        }

        [Fact]
        public void AesMode4TelegramKeepsItsPlainTail()
        {
            // Three records (18 bytes) and one encrypted block: the last 4 bytes stay plain.
            var records = Records.Concat(new byte[] { 0x04, 0x13, 1, 0, 0, 0, 0x04, 0x13, 2, 0, 0, 0 }).ToArray();
            var frame = DecodeTelegram(EncodeTelegram(EncryptionModes.AesCbcIv, records), Key);
            // All three records must come back in order, including the ones past the encrypted
            // block.
            Assert.Equal(new[] { 12345m, 1m, 2m }, frame.ApplicationData.Parameters.Parameters.Select(p => (decimal)p.DataValue));
        }

        [Fact]
        public void WmbusRecordFieldsDecode()
        {
            // BCD with the sign nibble F, a 48-bit binary LVAR (6 bytes) and subunit 5 (binary 101).
            Assert.Equal(-234m, new AT.Communication.Protocols.Wmbus.Parameters.Data.TypeA(new byte[] { 0x34, 0xF2 }, 2).Value);
            // The LVAR byte alone decides the data length here, with no further bytes read.
            Assert.Equal(6, VariableLength.GetLength(0xF5));
            var dib = new Dib(DataFieldTypes.DIF_32_BIT_INTEGER, FunctionFields.InstantaneousValue, 0, 0, 5);
            // The Dib is rebuilt from only its raw DIF and DIFE bytes, so subunit 5 must be fully
            // carried by those bytes.
            Assert.Equal(5, new Dib(dib.Dif, dib.Dife).Subunit);
        }

        [Fact]
        public void InvalidDatesEncodeAsInvalid()
        {
            var date = new AT.Communication.Protocols.Wmbus.Parameters.Data.TypeF(new byte[] { 0x80, 0, 0, 0 });

            // Dates flagged invalid must encode back to their original bytes unchanged, not to a
            // recomputed date.
            Assert.Equal(new byte[] { 0x80, 0, 0, 0 }, date.Encode());
            Assert.Equal(new byte[] { 0xFF, 0xFF }, new AT.Communication.Protocols.Wmbus.Parameters.Data.TypeG(new byte[] { 0xFF, 0xFF }).Encode());
        }

        [Fact]
        public void CnRe5ResponseFrameCarriesTheCounters()
        {
            // 0x0102 has distinct high and low bytes, so a byte-order error shows. Interface4
            // checks a field further along the frame.
            var frame = new AT.Communication.Protocols.CnRe5.Frame(new AT.Communication.Protocols.CnRe5.Commands.Responses.CmdRead { Interface1 = 0x0102, Interface4 = 7 });
            var back = (AT.Communication.Protocols.CnRe5.Commands.Responses.CmdRead)new AT.Communication.Protocols.CnRe5.Frame(frame.EncodedData).CommandData;
            Assert.Equal(new ushort[] { 0x0102, 7 }, new[] { back.Interface1, back.Interface4 });
        }

        [Fact]
        public void Net0SearchSkipsACorruptFrame()
        {
            // An escape byte right before ETX breaks the first frame; the second still comes through.
            var frames = AT.Communication.Protocols.Net0.Frame.FindFrames(new byte[] { 0x02, 0x01, 0x10, 0x03, 0x02, 0x05, 0x10, 0x90, 0x03 });
            // Assert.Single also fails if the corrupt first frame is returned alongside the good
            // one.
            Assert.Equal(new byte[] { 0x05, 0x10 }, Assert.Single(frames).Data);
        }

        [Fact]
        public void Na1ReadCommandIsEncryptedWithTheMeterKey()
        {
            var address = new Na1.Address(12345678, "APT", 1, 7);
            var command = new Na1.Commands.ReadConfiguration(new Aes(), Key, address, 0x21);
            var header = new AT.Communication.Protocols.Wmbus.DataLinkLayer.Header(0, new byte[] { 0x78, 0x56, 0x34, 0x12 }, 7, 1, "APT", true);
            // The command is encrypted with Key at encode time, so only a receiver holding the
            // same key can recover its code and CI field.
            var sent = new Na1.Frame(header, command, true);
            sent.Encode();
            Assert.False(sent.HasError, sent.Exception?.ToString());

            var received = new Na1.Frame(sent.EncodedData, new Aes(), Key, true);
            received.DecodeApplicationData();
            Assert.False(received.HasError, received.Exception?.ToString());
            var read = Assert.IsType<Na1.Commands.Bases.ReadCommandBase>(received.ApplicationData);
            Assert.Equal(Na1.Data.ReadCommandsCodes.Configuration, read.Code);
            Assert.Equal(CiFieldTypes.ManufacturerSpecyfic_0xB0, read.CiField);

            // With a different key, DecodeApplicationData stores InvalidEncryptionKey on the
            // frame.
            var wrongKey = new Na1.Frame(sent.EncodedData, new Aes(), new byte[16], true);
            wrongKey.DecodeApplicationData();
            Assert.Equal(AtErrorCodes.InvalidEncryptionKey, Assert.IsType<AtException>(wrongKey.Exception).ErrorCode);
        }

        [Fact]
        public void ChecksumsOf017()
        {
            // "123456789" is the usual CRC check input. For the wM-Bus CRC-16 the check value
            // 0xC2B7 is expected high byte first.
            var data = System.Text.Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(new byte[] { 0xC2, 0xB7 }, new Crc16Wmbus().CalculateCrc(data, 0, data.Length));

            // M-Bus short frame SND_NKE to address 1: the checksum is C + A.
            Assert.Equal(0x41, new CrcMbus().CalculateCrc(new byte[] { 0x10, 0x40, 0x01 }, 1, 2));
            Assert.Equal(0x31, new Crc8().CalculateCrc(data, 0, data.Length));
            // AppendCrc followed by CheckCrc must agree on where the checksum sits and in what
            // byte order.
            Assert.True(new Crc8().CheckCrc(new Crc8().AppendCrc(data)));
        }

        [Fact]
        public void Bt1FramesEncodeAndDecode()
        {
            var request = new Bt1.Frame(new Bt1.Commands.Requests.PsionCmdGetBtname(1, 2));
            request.Encode();
            Assert.Equal(new byte[] { 0x0B, 0, 0, 0 }, request.EncodedData.Take(4));
            // The CRC check runs over the whole encoded request, checksum bytes included.
            Assert.True(new Crc16().CheckCrc(request.EncodedData));

            // The first byte differs from the request's 0x0B only in the top bit, and the decoded
            // command field is expected to report IsAnswer. The 4 is the name length.
            var answer = new Crc16().AppendCrc(new byte[] { 0x8B, 4, (byte)'B', (byte)'T', (byte)'-', (byte)'1' });
            var frame = Bt1.Frame.Find(new Aes(), answer);
            Assert.False(frame.HasError, frame.Exception?.ToString());
            Assert.True(frame.CommandField.IsAnswer);
            Assert.Equal("BT-1", Assert.IsType<Bt1.Commands.Answers.PsionCmdGetBtname>(frame.CommandData).Name);

            // One stray byte before the frame is skipped; a broken checksum is reported.
            Assert.False(Bt1.Frame.Find(new Aes(), new byte[] { 0x55 }.Concat(answer).ToArray()).HasError);
            // The byte is flipped after the CRC was appended and after the stray-byte check above
            // used the intact array, so the order of these steps matters.
            answer[2] ^= 0xFF;
            Assert.True(Bt1.Frame.Find(new Aes(), answer).HasError);
        }

        [Fact]
        public void VertiAnswersDecodeAsEncoded()
        {
            var progress = new Verti1.Commands.Responses.Na1ProgrammingProgress(Verti1.Enums.StatusCodes.Success,
                new Verti1.Structs.ProgrammingProgress(12345678, 3, 10, -70, 120));
            var read = new Verti1.Commands.Responses.Na1ProgrammingProgress(progress.EncodedData).Progress;
            // Assert.Equal on object arrays compares boxed values, so each property must also have
            // exactly the listed type. The -70 checks that the sign survives.
            Assert.Equal(new object[] { 12345678u, (ushort)3, (ushort)10, (sbyte)-70, (short)120 },
                new object[] { read.DeviceSn, read.Block, read.Blocks, read.Rssi, read.Afc });

            // A null payload still has to carry its status code through the round trip.
            var write = new Verti2.Commands.Answers.WriteRegisters(Verti2.StatusCodes.InvalidValue, null);
            Assert.Equal(Verti2.StatusCodes.InvalidValue, new Verti2.Commands.Answers.WriteRegisters(write.EncodedData).StatusCode);
        }

        [Fact]
        public void Na1StoredEventsEncodeAsTheyDecode()
        {
            var address = new Na1.Address(12345678, "APT", 1, 7);
            var sent = new Na1.Answers.ReadStoredEvents(new Aes(), Key, address);
            // Check and flag bytes, a battery power overflow record (code 8: first occurrence,
            // duration), a low battery voltage record (code 11: two times, duration), padding.
            sent.SetUserData(new byte[] { 0x2F, 0x2F, 0x01, 0x80, 0, 8, 1, 2, 3, 4, 5, 11, 6, 7, 8, 9, 10, 11, 12, 13 }.Concat(new byte[12]).ToArray());
            // The frame is decoded, re-encoded and decoded again, so the assertions check that
            // Encode reproduces what Decode read.
            var decoded = new Na1.Answers.ReadStoredEvents(new Aes(), Key, address);
            decoded.Decode(sent.EncodedData);
            decoded.Encode();

            var again = new Na1.Answers.ReadStoredEvents(new Aes(), Key, address);
            again.Decode(decoded.EncodedData);
            Assert.False(again.HasError, again.Exception?.ToString());
            Assert.Equal(0x0504u, again.BatteryPowerOverflow.Duration.Value);
            Assert.Equal(0x0D0Cu, again.LowBatteryVoltage.Duration.Value);
        }

        [Fact]
        public void RegisterWithAShortLengthLeavesTheNextRegisterInPlace()
        {
            var registers = new AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.RegistersCollection();
            // voltage (register 8) sent with 1 of its 2 bytes, then RSSI (register 0x26) -10
            new AT.Communication.Registers.Coders.RegisterCoderWithErrorByte(false).Decode(registers, new byte[] { 0x08, 0x01, 0x05, 0x26, 0x01, 0xF6 });
            // 0xF6 read as a signed byte is 246 - 256 = -10. The short voltage register must not
            // consume the RSSI register's bytes.
            Assert.Equal((sbyte)-10, ((AT.Communication.Registers.RegisterSByte)registers.GetOrCreateRegister(0x26)).Value);
        }

        [Fact]
        public void ElvefenResponseFrameKeepsStatusAndPayloadApart()
        {
            var sent = new Elv.Frame(new Elv.Commands.Answers.CmdReadRegs(new byte[] { 1, 2, 3 }));
            var received = new Elv.Frame(sent.EncodedData);
            Assert.Equal((byte)0, received.Status);
            Assert.Equal(new byte[] { 1, 2, 3 }, ((Elv.Commands.Answers.CmdReadRegs)received.CommandData).RegistersData);
        }

        [Fact]
        public void ElvefenReadNextSampleBufferAnswerKeepsItsCode()
        {
            // Empty channel lists, so only the answer's code and framing are tested.
            var samples = new Elv.Commands.Data.SamplesBuffer { SamplesDateTime = new DateTime(2024, 1, 2, 3, 4, 5), Channel1Samples = new List<uint>(), Channel2Samples = new List<uint>() };
            var sent = new Elv.Frame(new Elv.Commands.Answers.CmdReadNextSampleBuffer { SamplesBuffer = samples });
            Assert.IsType<Elv.Commands.Answers.CmdReadNextSampleBuffer>(new Elv.Frame(sent.EncodedData).CommandData);
        }

        [Fact]
        public void Konv2StatusKeepsADeviceCountAbove255()
        {
            // 0x0102 does not fit in one byte; a one-byte field would keep only part of it.
            var status = new K06.Commands.Responses.Konv2CmdStatus { DevicesCountSaved = 0x0102, HubDate = new DateTime(2024, 1, 2, 3, 4, 5) };
            status.Encode();
            var read = new K06.Commands.Responses.Konv2CmdStatus();
            read.Decode(status.EncodedData);
            Assert.False(read.HasError, read.Exception?.ToString());
            Assert.Equal((ushort)0x0102, read.DevicesCountSaved);
        }

        [Fact]
        public void Konv2ReadDevicesKeepsAReadCountAbove255()
        {
            // The first byte, 17, is the count of the 17 bytes that follow in this 18-byte frame.
            var frame = new AT.Communication.Protocols.Wmbus.Frame(new byte[] { 17, 0x44, 0x01, 0x06, 0x78, 0x56, 0x34, 0x12, 0x01, 0x07, 0x7A, 0x21, 0x00, 0x00, 0x00, 0x01, 0x13, 0x2A }, false);
            // 0x01020304 has four distinct bytes, so any lost or swapped byte changes the result.
            var devices = new K06.Commands.Responses.Konv2CmdReadDevices { WmbusFrame = frame, ReadsCount = 0x01020304, LastReadDateTime = new DateTime(2024, 1, 2, 3, 4, 5) };
            devices.Encode();
            var read = new K06.Commands.Responses.Konv2CmdReadDevices();
            read.Decode(devices.EncodedData);
            Assert.False(read.HasError, read.Exception?.ToString());
            Assert.Equal(0x01020304u, read.ReadsCount);
        }

        [Fact]
        public void Konv2DeviceListKeepsABcdRadioNumber()
        {
            // The M-field's top bit is clear here, so the radio number is expected to go through
            // the BCD path.
            var list = new K06.Commands.Responses.Konv2CmdListOfDevices { DevicesList = new List<K06.Data.DeviceRegistration> { new K06.Data.DeviceRegistration(12345678, new byte[] { 0x01, 0x06 }, 7) } };
            list.Encode();
            var read = new K06.Commands.Responses.Konv2CmdListOfDevices();
            read.Decode(list.EncodedData);
            Assert.Equal(12345678u, read.DevicesList.Single().RadioNumber);
        }

        [Fact]
        public void Konv2RequestsCarryTheirCrc()
        {
            // 300 needs more than 8 bits.
            var offset = new K06.Commands.Requests.Konv2CmdSetAfcOffset(300);
            offset.Encode();
            var readOffset = new K06.Commands.Requests.Konv2CmdSetAfcOffset();
            readOffset.Decode(offset.EncodedData);
            Assert.Equal((short)300, readOffset.OffsetAfc);

            // The M-field's top bit marks a binary radio number.
            var list = new K06.Commands.Requests.Konv2CmdUpdateListOfDevices(new List<K06.Data.DeviceRegistration> { new K06.Data.DeviceRegistration(0x12345678, new byte[] { 0x01, 0x86 }, 7) });
            list.Encode();
            var readList = new K06.Commands.Requests.Konv2CmdUpdateListOfDevices();
            readList.Decode(list.EncodedData);
            Assert.False(readList.HasError, readList.Exception?.ToString());
            Assert.Equal(0x12345678u, readList.DevicesList.Single().RadioNumber);
        }

        [Fact]
        public void NegativeFcOffsetReadsBackAsSaved()
        {
            // -256 is 0xFF00, with its low byte zero, so the sign lives in the high byte alone.
            // The save encoding minus its first byte is fed to the get command's decoder.
            var save = new Prog16.Programmer.ProgrammerRadioSaveFcOffsetCommand(-256);
            save.Encode();
            var get = new Prog16.Programmer.ProgrammerRadioGetFcOffsetCommand();
            get.DecodeRecivedData(save.EncodedData.Skip(1).ToArray());
            Assert.Equal((short)-256, get.FcOffset);

            // -2048 is 0xF800, a second negative value, checked through the overlay command pair.
            var overlay = new Prog16.Overlay.OverlayRadioSaveFcOffsetCommand(-2048);
            overlay.Encode();
            var overlayGet = new Prog16.Overlay.OverlayRadioGetFcOffsetCommand();
            overlayGet.DecodeRecivedData(overlay.EncodedData.Skip(1).ToArray());
            Assert.Equal((short)-2048, overlayGet.FcOffset);
        }

        #region Pulse weights and acknowledged transactions

        [Fact]
        public void TenCubicMetrePulseWeighsTenThousandLitres()
        {
            // 10000 litres per pulse is expected back as 10, a weight in cubic metres.
            Assert.Equal(10m, AT.Meters.WaterMeterPulse.GetPulseWeight(AT.Enums.WaterMeterPulseTypes.PULSE_10000_L_PER_IMP));
        }

        class TestFrame : AT.Communication.Protocols.Frames.FrameBase
        {
            protected override void OnDecode(byte[] encodedData) { }
            /// <summary>
            /// A one-byte encoding is enough for the transaction, which never inspects the
            /// request's content.
            /// </summary>
            protected override byte[] OnEncode() => new byte[] { 1 };
        }

        class TestSource : AT.Prototypes.IDataSource
        {
            public AT.Prototypes.IDataLogger DataLogger => null;
            public bool IsOpen => true;
            public int WriteTimeout { get; set; }
            public byte[] ReceivedBytes => null;
            public bool DtrEnable { get; set; }
            public bool RtsEnable { get; set; }
            public event AT.Prototypes.DataReceivedEventHandler OnDataReceived;
            public event AT.Prototypes.DataSentEventHandler OnDataSent;
            public event AT.Prototypes.DataSourceExceptionEventHandler OnException;
            public void BeginRead() { }
            public void Open() { }
            public void Close() { }
            public void Dispose() { }
            public bool SendData(byte[] dataToSend) => true;
            /// <summary>
            /// Raises OnDataReceived synchronously with one byte, so each Receive call feeds the
            /// transaction directly.
            /// </summary>
            public void Receive(byte b) => OnDataReceived?.Invoke(this, new[] { b });
        }

        // Byte 6 is the acknowledgement, any other byte the response.
        class AckTransaction : AT.Communication.Devices.TransactionWithAckBase<TestFrame, AT.Communication.Devices.TransactionWithAckCompletedArgs<TestFrame>>
        {
            /// <summary>
            /// The 300 ms sleep in the test falls between the 100 ms span and the 5 s span.
            /// </summary>
            public AckTransaction(TestSource source) : base(new TestFrame(), TimeSpan.FromSeconds(5), TimeSpan.FromMilliseconds(100), source) { }
            protected override bool IsAckFrame(byte[] dataReceived, TestFrame request) => dataReceived[0] == 6;
            /// <summary>
            /// An acknowledgement byte yields no response frame, so completion has to wait for a
            /// later byte.
            /// </summary>
            protected override TestFrame GetResponse(byte[] dataReceived, TestFrame request) => dataReceived[0] == 6 ? null : new TestFrame();
            protected override bool IsBufferingData => false;
        }

        [Fact]
        public void AcknowledgedTransactionWaitsPastTheAckTimeoutForItsResponse()
        {
            var source = new TestSource();
            var transaction = new AckTransaction(source);
            AT.Communication.Devices.TransactionWithAckCompletedArgs<TestFrame> result = null;
            transaction.TransactionCompleted += (sender, e) => result = e;
            // Run comes before any Receive so that the handler is in place when the bytes arrive.
            transaction.Run();
            source.Receive(6);
            System.Threading.Thread.Sleep(300);
            source.Receive(1);
            // result stays null if the transaction never completed; Assert.True fails on a null
            // bool?.
            Assert.True(result?.CompletedSuccesful);
        }

        #endregion
    }
}
