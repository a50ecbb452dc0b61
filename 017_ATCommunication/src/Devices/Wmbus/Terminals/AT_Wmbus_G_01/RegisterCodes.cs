/*
 * Names the byte register numbers that the device's read, erase and write frames address; for
 * example, GetReadFrame takes a collection of these bytes. Codes 0x00 to 0x1B run without gaps. No
 * codes are defined between 0x1B and 0x3C. From 0x3C on, archive blocks follow one another in
 * fixed-size slices.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.GasMeters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01
{
    /// <summary>
    /// Only holds constants: the private constructor throws, so the class is never instantiated.
    /// </summary>
    public class RegisterCodes
    {
        // ReSharper disable InconsistentNaming
        public const byte FactoryDefaults = 0x00;
        public const byte AlternativeNo = 0x01;
        public const byte BasicOmsConfiguration = 0x02;
        public const byte AesKey = 0x03;
        public const byte BasicAsynchronousMode = 0x04;
        public const byte ArchiveOfFlowAlarms = 0x05;
        public const byte ArchiveOfMagneticAlarms = 0x06;
        public const byte DeviceStatus = 0x07;
        /// <summary>
        /// OnGetInstantRead reads WorkTimeWithError first and falls back to WorkTime for the
        /// working-hours parameter.
        /// </summary>
        public const byte WorkTime = 0x08;
        public const byte WorkTimeWithError = 0x09;
        public const byte TimeRecords = 0x0A;
        public const byte ConditionOfConsumption = 0x0B;
        public const byte ConditionOfConsumptionDifferential = 0x0C;
        public const byte ConditionOfConsumptionWithError = 0x0D;
        public const byte ConsumptionRecords = 0x0E;
        public const byte Date = 0x0F;
        public const byte Time = 0x10;
        public const byte TimeDifferential = 0x11;
        public const byte CalibrationRtcClock = 0x12;
        public const byte Archive120Months = 0x13;
        public const byte Archive60Days = 0x14;
        public const byte ArchiveHourParameters = 0x15;
        public const byte SynchronousFramesPeriod = 0x16;
        public const byte TransmissionTestMode = 0x17;
        public const byte ExtendedAsynchronousMode = 0x18;
        public const byte ErrorsAndResetCounter = 0x19;
        public const byte AsyncStatus = 0x1A;
        public const byte FrequencyOffset = 0x1B;
        /// <summary>
        /// The monthly archive takes 24 codes of five months each, 0x3C to 0x53, covering months 0
        /// to 119. Month m is at 0x3C + m / 5; for example, month 37 gives 0x3C + 7 = 0x43,
        /// ArchiveMonthsFrom35To39.
        /// </summary>
        public const byte ArchiveMonthsFrom0To4 = 0x3C;
        public const byte ArchiveMonthsFrom5To9 = 0x3D;
        public const byte ArchiveMonthsFrom10To14 = 0x3E;
        public const byte ArchiveMonthsFrom15To19 = 0x3F;
        public const byte ArchiveMonthsFrom20To24 = 0x40;
        public const byte ArchiveMonthsFrom25To29 = 0x41;
        public const byte ArchiveMonthsFrom30To34 = 0x42;
        public const byte ArchiveMonthsFrom35To39 = 0x43;
        public const byte ArchiveMonthsFrom40To44 = 0x44;
        public const byte ArchiveMonthsFrom45To49 = 0x45;
        public const byte ArchiveMonthsFrom50To54 = 0x46;
        public const byte ArchiveMonthsFrom55To59 = 0x47;
        public const byte ArchiveMonthsFrom60To64 = 0x48;
        public const byte ArchiveMonthsFrom65To69 = 0x49;
        public const byte ArchiveMonthsFrom70To74 = 0x4A;
        public const byte ArchiveMonthsFrom75To79 = 0x4B;
        public const byte ArchiveMonthsFrom80To84 = 0x4C;
        public const byte ArchiveMonthsFrom85To89 = 0x4D;
        public const byte ArchiveMonthsFrom90To94 = 0x4E;
        public const byte ArchiveMonthsFrom95To99 = 0x4F;
        public const byte ArchiveMonthsFrom100To104 = 0x50;
        public const byte ArchiveMonthsFrom105To109 = 0x51;
        public const byte ArchiveMonthsFrom110To114 = 0x52;
        public const byte ArchiveMonthsFrom115To119 = 0x53;
        /// <summary>
        /// The daily archive takes 12 codes of five days each, 0x54 to 0x5F, covering days 0 to 59.
        /// Day d is at 0x54 + d / 5; for example, day 23 gives 0x58, ArchiveDaysFrom20To24.
        /// </summary>
        public const byte ArchiveDaysFrom0To4 = 0x54;
        public const byte ArchiveDaysFrom5To9 = 0x55;
        public const byte ArchiveDaysFrom10To14 = 0x56;
        public const byte ArchiveDaysFrom15To19 = 0x57;
        public const byte ArchiveDaysFrom20To24 = 0x58;
        public const byte ArchiveDaysFrom25To29 = 0x59;
        public const byte ArchiveDaysFrom30To34 = 0x5A;
        public const byte ArchiveDaysFrom35To39 = 0x5B;
        public const byte ArchiveDaysFrom40To44 = 0x5C;
        public const byte ArchiveDaysFrom45To49 = 0x5D;
        public const byte ArchiveDaysFrom50To54 = 0x5E;
        public const byte ArchiveDaysFrom55To59 = 0x5F;
        /// <summary>
        /// The hourly archive is split into two twelve-hour halves: 0x60 covers hours 0 to 11 and
        /// 0x61 covers hours 12 to 23.
        /// </summary>
        public const byte ArchiveHoursFrom0To11 = 0x60;
        public const byte ArchiveHoursFrom12To23 = 0x61;

        // ReSharper restore InconsistentNaming

        RegisterCodes()
        {
            // Throws if reached; the constructor is private, so only code inside the class could
            // call it.
            throw new InvalidOperationException();
        }
    }
}
