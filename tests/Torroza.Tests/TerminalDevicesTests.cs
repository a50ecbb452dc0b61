/*
 * Checks wM-Bus terminal registers against hand-built byte arrays. Some tests pass whole frames
 * from the Frame helper to heat cost allocator registers and devices; others check single
 * registers of several terminal families for ranges, byte order, sign handling, defaults and the
 * alarms they raise. Most tests either decode bytes and compare Value, or encode a value and
 * compare Data; round trips decode the encoded Data with a second instance. Some reach non-public
 * members through reflection: AlarmDetails calls RegisterBase.SetAlarmDetails, and the Ceris
 * command test builds a command type by name and calls its CreateFrame.
 */
using System;
using AT.Communication.Protocols.Wmbus;
using Xunit;
using EventTypes = AT.Models.Events.Types;
using Eitn = AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51;
using Wmbus161 = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using Wmbus01 = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01;
using Wmbus08 = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using G01 = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers;
using HeatMeterDevice = AT.Communication.Devices.Wmbus.Terminals.HeatMeters.HeatMeterDevice;
using ParametersCollection = AT.Communication.Protocols.Wmbus.Parameters.ParametersCollection;

namespace Torroza.Tests
{
    public class TerminalDevicesTests
    {
        // L, C, M ("APA"), A (12345678), SW 4, HW 8, then CI and the payload, no block CRCs.
        static byte[] Frame(byte ci, params byte[] payload)
        {
            // The result is 11 header bytes plus the payload, and byte 0 holds that total minus
            // one; a 16-byte payload gives 27 bytes with byte 0 equal to 26.
            var f = new byte[11 + payload.Length];
            new byte[] { (byte)(f.Length - 1), 0x44, 0x01, 0x06, 0x78, 0x56, 0x34, 0x12, 0x04, 0x08, ci }.CopyTo(f, 0);
            payload.CopyTo(f, 11);
            return f;
        }

        [Fact]
        public void HeatCostAllocatorFrameDecodesIntoItsRegisters()
        {
            var frame = new Frame(Frame(0xA0,
                0x9F, 0x01, 0x00,   // settlement date 31.12
                0xD2, 0x04,         // bearings previous year 1234
                0x00, 0x00,         // no seal damage
                0x2C, 0x01,         // bearings this year 300
                0x6F, 0x30,         // transmission date 15.03.2024
                0x80, 0x15,         // average temperature previous year 21.5
                0x00, 0x13), false);// average temperature this month 19
            // The frame's application data is decoded before the registers collection reads the
            // frame.
            frame.DecodeApplicationData();
            var registers = new Eitn.RegistersCollection();

            registers.Decode(frame);

            Assert.Null(registers.Error);
            // The clock comes from the transmission date bytes 0x6F 0x30, the same pair that
            // ReadDate produces for 15.03.2024 further down.
            Assert.Equal(new DateTime(2024, 3, 15), registers.ManufacturerSpecific.Clock);
            // Registers are fetched by EitnApplicationData id and cast to their concrete type, so
            // an id that maps to another register throws InvalidCastException.
            var settlement = (Eitn.Registers.SettlementDate)registers.GetOrCreateRegister((byte)Eitn.EitnApplicationData.MeterReadingDate);
            Assert.Equal(31, settlement.Value.Day);
            Assert.Equal(12, settlement.Value.Month);
            Assert.Equal((ushort)1234, ((Eitn.Registers.BearingsPrevYear)registers.GetOrCreateRegister((byte)Eitn.EitnApplicationData.BearingsPreviousYear)).Value);
            // The bearings for the current year are read from the register under the
            // EnergyPrevious id.
            Assert.Equal((ushort)300, ((Eitn.Registers.BearingsActualYear)registers.GetOrCreateRegister((byte)Eitn.EitnApplicationData.EnergyPrevious)).Value);
            Assert.Equal(21.5m, ((Eitn.Registers.AverageTempPrevYear)registers.GetOrCreateRegister((byte)Eitn.EitnApplicationData.PreviousAverageTemperature)).Value);
        }

        [Fact]
        public void FullHourlyArchiveIsReadOldestFirst()
        {
            // energy, year 2024, 15.03 10:00, 12 entries with the newest in slot 0; slot k holds k + 1
            var data = new byte[58];
            // Header bytes as listed in the comment above; 0xE8 0x07 read low byte first is
            // 0x07E8, the year 2024.
            new byte[] { 0, 0, 0xE8, 0x07, 3, 15, 10, 0, 12, 0 }.CopyTo(data, 0);
            // Records start at offset 13 and are 4 bytes apart; only the first byte of each is
            // set, so slot k reads as k + 1.
            for (var k = 0; k < 12; k++) data[13 + 4 * k] = (byte)(k + 1);
            var archive = new G01.ArchiveHours(22);

            Assert.True(archive.Decode(data), archive.Error?.ToString());
            // The value 1 from slot 0 comes last and the rest follow from slot 1 onward, so a full
            // archive is returned oldest first.
            Assert.Equal(new uint[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 1 }, archive.Value.Records);
        }

        [Fact]
        public void RtcCalibrationAtItsLimitReadsBackUnchanged()
        {
            var calibration = new G01.CalibrationRtcClock();
            // Encoding the register's own MaxValue must succeed, so the upper limit is inclusive.
            Assert.True(calibration.Encode(calibration.MaxValue), calibration.Error?.ToString());

            var read = new G01.CalibrationRtcClock();
            Assert.True(read.Decode(calibration.Data), read.Error?.ToString());
            // Decoding the encoded bytes into a fresh instance must give the limit back exactly.
            Assert.Equal(calibration.MaxValue, read.Value);
        }

        [Fact]
        public void FlowPeriodFallsBackToOneMinuteWhenTheLeakagePeriodIsZero()
        {
            var registers = new Wmbus01.RegistersCollection(new[] { AT.Enums.WaterMeterPulseTypes.PULSE_1_L_PER_IMP }, new AT.Communication.Registers.Coders.UnsupportedRegisters());
            var leakage = (Wmbus01.Registers.PeriodLeakage)registers.GetOrCreateRegister(12);
            var flow = (Wmbus01.Registers.PeriodFlowMin)registers.GetOrCreateRegister(11);
            // The leakage period is set to 0 before the flow period is encoded.
            Assert.True(leakage.Decode(new byte[] { 0 }));

            Assert.True(flow.Encode(5), flow.Error?.ToString());
            // With a leakage period of 0, encoding 5 gives the single byte 1, the one-minute
            // fallback named by the test.
            Assert.Equal(new byte[] { 1 }, flow.Data);
        }

        [Fact]
        public void MonthlyPulseCountsAreLittleEndian()
        {
            var clock = new Wmbus08.Clock();
            Assert.True(clock.Decode(new byte[] { 0, 0, 12, 6, 15, 3, 24 }), clock.Error?.ToString()); // 15.03.2024 12:00
            var data = new byte[50];
            data[0] = 1; data[1] = 3;                 // logged on 1 March
            data[10] = 0x39; data[11] = 0x30;         // March's slot: 12345 pulses
            // The history gets the decoded clock and 1m as its constructor arguments.
            var history = new Wmbus08.VolumeHistory(1m, clock);

            Assert.True(history.Decode(data), history.Error?.ToString());
            // 0x39 0x30 read low byte first is 0x3039 = 12345, while high byte first would give
            // 0x3930 = 14640.
            Assert.Equal(12345m, ((AT.Models.Parameters.Numeric)history.Value[0].Parameters[0]).Value);
        }

        [Fact]
        public void SettlementDayPastTheEndOfTheReadMonthStillGivesReads()
        {
            var frame = new Frame(Frame(0xA0,
                0x9F, 0x01, 0x00,   // settlement date 31.12
                0xD2, 0x04, 0x00, 0x00, 0x2C, 0x01,
                0x8A, 0x30,         // transmission date 10.04.2024, April has 30 days
                0x80, 0x15, 0x00, 0x13), false);
            var device = new Eitn.Device();
            device.Decode(frame);
            Assert.Null(device.Error);

            // Settlement on the 31st and a read in April, which has only 30 days, must still give
            // reads rather than fail on the missing day.
            var reads = device.GetReads(new DateTime(2024, 4, 10, 12, 0, 0));

            Assert.NotEmpty(reads);
        }

        [Fact]
        public void SettlementDateOf29FebruaryGivesAPreviousReadDateInACommonYear()
        {
            var frame = new Frame(Frame(0xA0,
                0x5D, 0x00, 0x00,   // settlement date 29.02
                0xD2, 0x04, 0x00, 0x00, 0x2C, 0x01,
                0x8A, 0x32,         // transmission date 10.04.2025
                0x80, 0x15, 0x00, 0x13), false);
            var device = new Eitn.Device();
            device.Decode(frame);

            // 2025 is a common year with no 29 February, yet the first read must still carry a
            // PreviousReadDate parameter.
            var reads = device.GetReads(new DateTime(2025, 4, 10, 12, 0, 0));

            Assert.Contains(reads[0].Parameters, p => p.Type == AT.Models.Parameters.Types.PreviousReadDate);
        }

        [Fact]
        public void FrameWithoutManufacturerDataIsReportedNotThrown()
        {
            // CI 0x78 with this short payload has no manufacturer-specific part, so decoding must
            // set Error and leave ManufacturerSpecific null instead of throwing.
            var frame = new Frame(Frame(0x78, 0x01, 0xFD, 0x17, 0x00), false);
            frame.DecodeApplicationData();
            var registers = new Eitn.RegistersCollection();

            registers.Decode(frame);

            Assert.NotNull(registers.Error);
            Assert.Null(registers.ManufacturerSpecific);
        }

        [Fact]
        public void ManufacturerCiAeFrameKeepsItsData()
        {
            // With CI 0xAE, both the plain Frame and the Oms.Frame must decode to
            // ManufacturerHeaderApplicationData.
            var telegram = Frame(0xAE, 0x01, 0x02);
            var frame = new Frame(telegram, false);
            frame.DecodeApplicationData();
            var oms = new AT.Communication.Protocols.Wmbus.Oms.Frame(telegram, null, null, false);
            oms.DecodeApplicationData();

            Assert.IsType<AT.Communication.Protocols.Wmbus.ApplicationData.ManufacturerHeaderApplicationData>(frame.ApplicationData);
            Assert.IsType<AT.Communication.Protocols.Wmbus.ApplicationData.ManufacturerHeaderApplicationData>(oms.ApplicationData);
        }

        [Fact]
        public void GasMeterArchiveAlarmFieldsDoNotOverlap()
        {
            // flag word 0x4210: bits 14, 9 and 4, the top bit of each five-bit alarm field
            var record = new AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data.ArchiveRecord(
                new byte[] { 0, 0, 0, 0, 0x42, 0x10, 0, 0, 0, 0 });

            // 0x4210 sets bits 14, 9 and 4, so each five-bit alarm field holds only its top bit,
            // and each reads 0x10.
            Assert.Equal(0x10, record.Alarm1St);
            Assert.Equal(0x10, record.Alarm2Nd);
            Assert.Equal(0x10, record.AlarmMagneticField);
        }

        [Fact]
        public void CerisStatisticsEncodeAsTheyDecode()
        {
            var register = new AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Statistical();
            // Both values have bits above the low 16, so the round trip checks the full width of
            // each field.
            Assert.True(register.Encode(new AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data.Statistical { LTHS28M = 0x10001, R28M = 0x20002 }));
            var decoded = new AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Statistical();
            Assert.True(decoded.Decode(register.Data));

            Assert.Equal(0x10001u, decoded.Value.LTHS28M);
            Assert.Equal(0x20002u, decoded.Value.R28M);
        }

        [Fact]
        public void CerisConfigurationReadIsSentAsSndUd2WhenAsked()
        {
            var device = new AT.Communication.Devices.Wmbus.Terminals.Ceris.Device(null, null) { Sw = 39 };
            // The command type is looked up by its full name, so after a rename type is null and
            // the next line throws.
            var type = device.GetType().Assembly.GetType("AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands.SendFrameCommand");
            var command = Activator.CreateInstance(type, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new object[] { AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums.OperationCodes.ConfigRead, true, device, false, null }, null);
            // CreateFrame is non-public and is invoked directly; the C field of the frame it
            // builds must be SndUd2.
            var frame = (Frame)type.GetMethod("CreateFrame", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(command, new object[] { device });
            Assert.Equal((byte)AT.Communication.Protocols.Wmbus.Data.CFieldTypes.SndUd2, frame.Header.CField);
        }

        [Fact]
        public void CerisFrameProfileSetTwiceKeepsTheLastProfile()
        {
            var configuration = new AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data.Configuration();
            // ProfileP is set twice through reflection, and only the second value, Metra6, may
            // read back.
            var profile = typeof(AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data.Configuration).GetProperty("ProfileP");

            profile.SetValue(configuration, AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data.T1FrameProfiles.Melmerel);
            profile.SetValue(configuration, AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data.T1FrameProfiles.Metra6);

            Assert.Equal(AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data.T1FrameProfiles.Metra6, configuration.ProfileP);
        }

        [Fact]
        public void ConsumptionCounterTopBitMarksAPositiveValue()
        {
            var counter = new G01.ConditionOfConsumption();

            // −258 encodes as the magnitude 0x0102 in the last two bytes with the top bit clear.
            // Decoding the same bytes with 0x82 in the last one gives +258, so a set top bit marks
            // a positive value.
            Assert.True(counter.Encode(-258));
            Assert.Equal(new byte[] { 0x00, 0x00, 0x01, 0x02 }, counter.Data);
            Assert.True(counter.Decode(new byte[] { 0x00, 0x00, 0x01, 0x82 }));
            Assert.Equal(258, counter.Value);
        }

        [Fact]
        public void TimeDifferentialRoundTripsBothSigns()
        {
            var register = new G01.TimeDifferential();

            // 0x81 in the hours byte gives +1 hour, so the value is 1:02:03. Encoding −1:02:03
            // gives plain 0x01 there, so as with the counter above, a set top bit marks the
            // positive sign.
            Assert.True(register.Decode(new byte[] { 3, 2, 0x81, 0 }));
            Assert.Equal(new TimeSpan(1, 2, 3), register.Value);
            Assert.True(register.Encode(new TimeSpan(-1, -2, -3)));
            Assert.Equal(new byte[] { 3, 2, 1, 0 }, register.Data);
        }

        [Fact]
        public void TransmissionTestModeEncodesEachFieldWhereItIsDecoded()
        {
            var register = new G01.TransmissionTestMode();
            // Tcnt 300 is above 255, so it needs more than one byte, and the round trip checks
            // that field's full width.
            Assert.True(register.Encode(new G01.Data.TransmissionTestMode(10, 300, 5)));

            var read = new G01.TransmissionTestMode();
            Assert.True(read.Decode(register.Data));

            Assert.Equal(10, read.Value.Tt);
            Assert.Equal(300, read.Value.Tcnt);
            Assert.Equal(5, read.Value.Td);
        }

        [Fact]
        public void TimeRecordsDecodeFromTheirSixBytes()
        {
            var register = new G01.TimeRecords();

            Assert.True(register.Decode(new byte[] { 0, 2, 0, 30, 0, 0 }));
            // These six bytes must decode to a WorkTime of exactly two days.
            Assert.Equal(TimeSpan.FromDays(2), register.Value.WorkTime);
        }

        [Fact]
        public void ReadDateEncodesTheYearAsItsOffsetFrom2000()
        {
            var register = new Eitn.Registers.ReadDate();

            Assert.True(register.Encode(new DateTime(2024, 3, 15)));
            // 2024 is stored as its offset 24, and the expected pair matches the transmission date
            // bytes used in the heat cost allocator frames above.
            Assert.Equal(new byte[] { 0x6F, 0x30 }, register.Data);
        }

        [Fact]
        public void HeatCostAllocator305ListsItsOwnModels()
        {
            var device = new AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_5.Device();

            // The model list must equal every value of the Eitn305 enum, in enum order.
            Assert.Equal(Enum.GetValues(typeof(AT.Models.Devices.Models.Eitn305)), device.GetAvailableModels());
        }

        [Fact]
        public void HeatMeterGroupsOnlyTheLatestFrameRecords()
        {
            var device = new HeatMeterDevice(AT.Models.Devices.Types.AtWmbusMr09, "APA", 55, new System.Collections.Generic.HashSet<byte> { 17 });

            device.Decode(new ParametersCollection(new byte[] { 0x04, 0x13, 0x39, 0x30, 0x00, 0x00 })); // volume 12345 l
            device.Decode(new ParametersCollection(new byte[] { 0x04, 0x06, 0x10, 0x00, 0x00, 0x00 })); // energy 16 kWh

            // After two Decode calls, group 0 holds a single parameter, so only the records of the
            // second frame are kept.
            Assert.Single(device.WmbusParameters.GetParameters(0));
        }

        [Fact]
        public void WaterMeterEventBitsMapToStoredAndCurrentAlarms()
        {
            var events = new Wmbus161.DeviceEvents();

            // stored: magnetic field (bit 0) and low battery (bit 10); current: strong lighting (bit 1)
            Assert.True(events.Decode(new byte[] { 0x01, 0x04, 0x02 }));

            Assert.True(events.Value.IsStoredEventSet(EventTypes.MagneticField));
            Assert.True(events.Value.IsStoredEventSet(EventTypes.LowBatteryVoltage));
            Assert.False(events.Value.IsStoredEventSet(EventTypes.StrongLighting));
            Assert.True(events.Value.IsCurrentEventSet(EventTypes.StrongLighting));
            // Three events in all: two stored and one current.
            Assert.Equal(3, events.Value.AllList.Count);
        }

        #region Register ranges, defaults and alarm targets

        /// <summary>
        /// Invokes the non-public RegisterBase.SetAlarmDetails on a fresh collection and returns
        /// it, showing which alarms the register's current value raises. If the method is renamed,
        /// GetMethod returns null and the call throws NullReferenceException.
        /// </summary>
        static AT.Events.EventsCollection AlarmDetails(AT.Communication.Registers.RegisterBase register)
        {
            var events = new AT.Events.EventsCollection();
            typeof(AT.Communication.Registers.RegisterBase).GetMethod("SetAlarmDetails", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(register, new object[] { events });
            return events;
        }

        [Fact]
        public void FrequencyCalibrationEncodesTheSignedByteRange()
        {
            var register = new AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.RegistersCollection(new AT.Communication.Registers.Coders.UnsupportedRegisters()).GetOrCreateRegister(41);

            // −15.6 must encode to the single byte 0x80, which is −128 as a signed byte, the
            // bottom of its range.
            Assert.True(((AT.Communication.Registers.Register<decimal>)register).Encode(-15.6m), register.Error?.ToString());
            Assert.Equal(new byte[] { 0x80 }, register.Data);
        }

        [Fact]
        public void VoltageThresholdDefaultEncodes()
        {
            var threshold = new AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers.DefVoltageThreshold();

            // The register's DefaultValue must fall inside the range that Encode accepts.
            Assert.True(threshold.Encode(threshold.DefaultValue), threshold.Error?.ToString());
        }

        [Fact]
        public void BrownOutResetCountFillsTheResetBorAlarm()
        {
            var registers = new AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.RegistersCollection(new[] { AT.Enums.WaterMeterPulseTypes.PULSE_1_L_PER_IMP }, null);
            var bor = (Wmbus08.BorAmount)registers.GetOrCreateRegister(26);
            Assert.True(bor.Decode(new byte[] { 3 }));

            // A decoded count of 3 must yield exactly one ResetBor alarm, and its Count must be 3.
            var alarm = Assert.Single(AlarmDetails(bor));
            Assert.Equal(EventTypes.ResetBor, alarm.Type);
            Assert.Equal(3, alarm.Count);
        }

        [Fact]
        public void ManufacturerNumberIsReportedAsTheFabricationNumber()
        {
            var number = new Wmbus161.Cfg.CfgManufacturerNumber();
            Assert.True(number.Decode(new byte[] { 0x39, 0x30, 0, 0 }));

            // Decoding must yield exactly one parameter, and its type must be MeterFabricalNumber.
            Assert.Equal(AT.Models.Parameters.Types.MeterFabricalNumber, Assert.Single(number.GetParameters()).Type);
        }

        [Fact]
        public void UltrimisLastMonthErrorsAreStoredAndCurrentErrorsCurrent()
        {
            var registers = new AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Registers.RegistersCollection();
            var lastMonth = (AT.Communication.Registers.Register<AT.Communication.Devices.Wmbus.Terminals.Ultrimis.EventFlags>)registers.GetOrCreateRegister(1);
            var current = (AT.Communication.Registers.Register<AT.Communication.Devices.Wmbus.Terminals.Ultrimis.EventFlags>)registers.GetOrCreateRegister(3);
            // The Encode results are not checked; the asserts only look at the alarms each
            // register then raises.
            lastMonth.Encode(AT.Communication.Devices.Wmbus.Terminals.Ultrimis.EventFlags.Tamper);
            current.Encode(AT.Communication.Devices.Wmbus.Terminals.Ultrimis.EventFlags.Tamper);

            var stored = Assert.Single(AlarmDetails(lastMonth));
            var now = Assert.Single(AlarmDetails(current));
            // The same Tamper flag gives a stored alarm from register 1 and a current alarm from
            // register 3.
            Assert.True(stored.IsStored);
            Assert.True(now.IsCurrent);
        }

        #endregion
    }
}
