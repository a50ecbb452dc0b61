/*
 * Names the one-byte codes that identify each register of this terminal; Device uses them to fetch
 * registers from its collection and to list the registers that may raise alarms. The codes are
 * grouped in ranges: clocks 0x01 to 0x05, version and provider data 0x08 to 0x0B, pulse counters
 * 0x10 to 0x15, pin configuration 0x1C to 0x1F, transmission and frame settings 0x20 to 0x2B,
 * battery and diagnostics 0x30 to 0x3F, history 0x40 to 0x44, events and thresholds 0x48 to 0x5F,
 * and consumption 0x70 to 0x7E.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1
{
    public class RegisterCodes
    {
        /// <summary>
        /// Each value appears once in this class, and the codes inside a range are not always
        /// contiguous; 0x06 and 0x07, for example, are not named.
        /// </summary>
        public const byte Clock3B = 0x01;
        public const byte Clock4B = 0x02;
        public const byte ClockMbus2B = 0x03;
        public const byte ClockMbus4B = 0x04;
        public const byte ClockMbus6B = 0x05;
        public const byte HardwareVersionNumber = 0x08;
        public const byte SoftwareVersionNumber = 0x09;
        public const byte SettingsNumber = 0x0A;
        public const byte ProviderInfo = 0x0B;
        /// <summary>
        /// The set numbered 2 repeats these three codes shifted by 3: NumberOfPulses1 is 0x10 and
        /// NumberOfPulses2 is 0x13, forward goes from 0x11 to 0x14, and backward from 0x12 to 0x15.
        /// </summary>
        public const byte NumberOfPulses1 = 0x10;
        public const byte NumberOfPulsesForward1 = 0x11;
        public const byte NumberOfPulsesBackward1 = 0x12;
        public const byte NumberOfPulses2 = 0x13;
        public const byte NumberOfPulsesForward2 = 0x14;
        public const byte NumberOfPulsesBackward2 = 0x15;
        public const byte PinConfiguration1 = 0x1C;
        public const byte PinConfiguration2 = 0x1D;
        public const byte PinConfiguration3 = 0x1E;
        public const byte PinConfiguration4 = 0x1F;
        public const byte TransmissionSettingsSynchronus = 0x20;
        public const byte TransmissionSettingsAsynchronus = 0x21;
        public const byte ScheduleAsynchronus = 0x22;
        public const byte FrameConfigurationApa = 0x24;
        public const byte FrameConfigurationDiagnostic = 0x25;
        public const byte FrameConfigurationEvents = 0x26;
        public const byte AesKey = 0x27;
        public const byte FrequencyCalibrationApplication = 0x29;
        public const byte FrequencyCalibrationProgramator = 0x2A;
        public const byte TransmissionExtortion = 0x2B;
        public const byte BatteryLife = 0x30;
        public const byte Diagnostic = 0x32;
        public const byte Voltage = 0x33;
        public const byte Adjustment = 0x34;
        public const byte VoltageAndAdjustment = 0x35;
        public const byte Temperature = 0x36;
        public const byte VoltageWithoutCorrection = 0x37;
        public const byte BatteryWear = 0x3B;
        public const byte BatteryWearCopy = 0x3C;
        public const byte EeReset = 0x3D;
        public const byte Bootloader = 0x3E;
        public const byte Autotest = 0x3F;
        public const byte ProfileDay = 0x40;
        /// <summary>
        /// History codes step by one per index: date n is 0x40 + n and count n is 0x42 + n, so
        /// PulseHistoryCount2 is 0x44.
        /// </summary>
        public const byte PulseHistoryDate1 = 0x41;
        public const byte PulseHistoryDate2 = 0x42;
        public const byte PulseHistoryCount1 = 0x43;
        public const byte PulseHistoryCount2 = 0x44;
        public const byte DeviceEvents = 0x48;
        public const byte BatteryLowVoltageThreshold = 0x49;
        public const byte BatteryLifeThreshold = 0x4A;
        public const byte BatteryWearLevelThreshold = 0x4B;
        public const byte Autoreset = 0x4F;
        /// <summary>
        /// Event n is 0x50 + n, so Event3 is 0x53; the named events from 0x58 on leave 0x59 and
        /// 0x5E unnamed.
        /// </summary>
        public const byte Event1 = 0x51;
        public const byte Event2 = 0x52;
        public const byte Event3 = 0x53;
        public const byte Event4 = 0x54;
        public const byte ProcessorResetEvent = 0x58;
        public const byte LowBatteryVoltageEvent = 0x5A;
        public const byte WorkingTimeExceedBatteryLifeEvent = 0x5B;
        public const byte BatteryWearLevelTooHighEvent = 0x5C;
        public const byte IncorrectProcesorRegistryValueEvent = 0x5D;
        public const byte DeviceConfigurationChangeEvent = 0x5F;
        /// <summary>
        /// EnergyConsumption n is 0x6F + n, so EnergyConsumption10 is 0x79 and EnergyConsumption15
        /// is 0x7E; Device selects these by register type rather than by code when it gathers daily
        /// reads.
        /// </summary>
        public const byte EnergyConsumption1 = 0x70;
        public const byte EnergyConsumption2 = 0x71;
        public const byte EnergyConsumption3 = 0x72;
        public const byte EnergyConsumption4 = 0x73;
        public const byte EnergyConsumption5 = 0x74;
        public const byte EnergyConsumption6 = 0x75;
        public const byte EnergyConsumption7 = 0x76;
        public const byte EnergyConsumption8 = 0x77;
        public const byte EnergyConsumption9 = 0x78;
        public const byte EnergyConsumption10 = 0x79;
        public const byte EnergyConsumption11 = 0x7A;
        public const byte EnergyConsumption12 = 0x7B;
        public const byte EnergyConsumption13 = 0x7C;
        public const byte EnergyConsumption14 = 0x7D;
        public const byte EnergyConsumption15 = 0x7E;
    }
}
