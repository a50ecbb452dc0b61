/*
 * Gives symbolic names to the single-byte register codes of one wireless M-Bus terminal type,
 * grouped in regions that follow numbered sections. Every member is a public byte constant, so
 * callers read the codes through the class name and no instance is needed. Related registers sit
 * in blocks that share a high nibble, and indexed series increase by one per index. The class
 * cannot be instantiated.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
    /// <summary>
    /// Codes are C# const values, so they are copied into referencing assemblies at compile time.
    /// Changing a value here requires rebuilding those callers too.
    /// </summary>
    public class RegisterCodes
    {
        #region Device Registers

        // 3.2 Common
        #region 3.2 Common
        public const byte Clock3B = 0x01;
        public const byte Clock4B = 0x02;
        public const byte ClockMbus2B = 0x03;
        public const byte ClockMbus4B = 0x04;
        public const byte ClockMbus6B = 0x05;
        /// <summary>
        /// Identification and configuration codes continue contiguously from 0x08 to 0x0F, filling
        /// the rest of the 0x0_ block.
        /// </summary>
        public const byte FabricationNo = 0x08;
        public const byte IdentificationNo = 0x09;
        public const byte HardwareVersionNumber = 0x0A;
        public const byte SoftwareVersionNumber = 0x0B;
        public const byte CustomerNumber = 0x0C;
        public const byte CustomerLocation = 0x0D;
        public const byte WatermeterModel = 0x0E;
        public const byte PowerSupply = 0x0F;
        #endregion

        #region 3.3 ÂODOMIERZ
        /// <summary>
        /// This group uses 0x10 to 0x15 of the 0x1_ block. The sensor group below starts at 0x18,
        /// leaving 0x16 and 0x17 undefined.
        /// </summary>
        public const byte Volume = 0x10;
        public const byte ReverseVolume = 0x11;
        public const byte Flow = 0x12;
        public const byte FlowMbus = 0x13;
        public const byte AverageDurationPeriod = 0x14;
        public const byte Watermeter = 0x15;
        #endregion

        #region 3.4 Sensors
        /// <summary>
        /// Sensor codes occupy 0x18 to 0x1B, the last defined values below 0x20.
        /// </summary>
        public const byte Adc = 0x18;
        public const byte AdcThreshold = 0x19;
        public const byte AdcRange = 0x1A;
        public const byte TipPosition = 0x1B;
        #endregion

        #region 3.5 Communication
        /// <summary>
        /// The ten communication codes run without gaps from 0x20 to 0x29. Maintenance continues
        /// directly at 0x2A.
        /// </summary>
        public const byte PeriodSynchronus = 0x20;
        public const byte TransmissionSettings = 0x21;
        public const byte Schedule = 0x22;
        public const byte Mbus = 0x23;
        public const byte Apa = 0x24;
        public const byte ApaDiagnostic = 0x25;
        public const byte ApaEvents = 0x26;
        public const byte AesKey = 0x27;
        public const byte RfLevel = 0x28;
        public const byte RfLevelNoise = 0x29;
        #endregion

        #region 3.6 Maintenance
        /// <summary>
        /// This block has gaps: no constants exist for 0x2C, 0x2F or 0x37, so those values cannot
        /// be resolved to a name through this class.
        /// </summary>
        public const byte Calibration = 0x2A;
        public const byte Frequency = 0x2B;
        public const byte IncorrectCreditsCounter = 0x2D;
        public const byte CorrectCreditsCounter = 0x2E;
        public const byte WorkingDays = 0x30;
        public const byte Voltage = 0x31;
        public const byte Energy = 0x32;
        public const byte EeEnergy = 0x33;
        public const byte EeReset = 0x34;
        public const byte EeBootloader = 0x35;
        public const byte EeAutotest = 0x36;
        public const byte ProfileDay = 0x38;
        public const byte ProfileSize = 0x39;
        public const byte ProfilePeriod = 0x3A;
        #endregion

        #region Events 3.7
        /// <summary>
        /// Event codes fill 0x40 to 0x4F, one per low nibble, with no gaps.
        /// </summary>
        public const byte MagneticFieldEvent = 0x40;
        public const byte StrongLightingEvent = 0x41;
        public const byte DeviceRemovedEvent = 0x42;
        public const byte NoFlowEvent = 0x43;
        public const byte MinFlowEvent = 0x44;
        public const byte MaxFlowEvent = 0x45;
        public const byte ReverseFlowEvent = 0x46;
        public const byte WaterLeakageEvent = 0x47;
        public const byte ProcessorResetEvent = 0x48;
        public const byte TipErrorEvent = 0x49;
        public const byte LowBatteryVoltageEvent = 0x4A;
        public const byte WorkingTimeExceedBatteryLifeEvent = 0x4B;
        public const byte BatteryPowerOverflowEvent = 0x4C;
        public const byte AutotestEvent = 0x4D;
        public const byte AccessErrorEvent = 0x4E;
        public const byte InstructionExecutedEvent = 0x4F;

        /// <summary>
        /// Each threshold code equals its event code plus 0x10. For example, StrongLightingEvent
        /// 0x41 pairs with StrongLightingThreshold 0x51, and AccessErrorEvent 0x4E pairs with 0x5E.
        /// Events without a threshold leave that slot undefined, such as 0x50, 0x52 and 0x58.
        /// </summary>
        public const byte StrongLightingThreshold = 0x51;
        public const byte NoFlowThreshold = 0x53;
        public const byte MinFlowThreshold = 0x54;
        public const byte MaxFlowThreshold = 0x55;
        public const byte ReverseFlowThreshold = 0x56;
        public const byte WaterLeakageThreshold = 0x57;

        public const byte LowBatteryVoltageThreshold = 0x5A;
        public const byte WorkingTimeExceedBatteryLifeThreshold = 0x5B;
        public const byte BatteryPowerOverflowThreshold = 0x5C;

        public const byte AccessErrorThreshold = 0x5E;
        /// <summary>
        /// These two codes open the 0x6_ block. Nothing else in that block is defined here.
        /// </summary>
        public const byte DeviceEvents = 0x60;
        public const byte Autoreset = 0x61;


        /// <summary>
        /// For N from 1 to 15, EnergyConsumptionN is 0x6F + N. For example, N = 10 gives 0x79. The
        /// total takes the remaining slot, 0x7F.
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
        public const byte EnergyConsumptionTotal = 0x7F;

        /// <summary>
        /// For N from 1 to 16, MemoryDateN is 0x7F + N. For example, MemoryDate16 is 0x8F.
        /// </summary>
        public const byte MemoryDate1 = 0x80;
        public const byte MemoryDate2 = 0x81;
        public const byte MemoryDate3 = 0x82;
        public const byte MemoryDate4 = 0x83;
        public const byte MemoryDate5 = 0x84;
        public const byte MemoryDate6 = 0x85;
        public const byte MemoryDate7 = 0x86;
        public const byte MemoryDate8 = 0x87;
        public const byte MemoryDate9 = 0x88;
        public const byte MemoryDate10 = 0x89;
        public const byte MemoryDate11 = 0x8A;
        public const byte MemoryDate12 = 0x8B;
        public const byte MemoryDate13 = 0x8C;
        public const byte MemoryDate14 = 0x8D;
        public const byte MemoryDate15 = 0x8E;
        public const byte MemoryDate16 = 0x8F;

        /// <summary>
        /// For N from 1 to 16, MemoryVolumeN is 0x8F + N. Its low nibble matches the MemoryDate
        /// with the same index, so MemoryDate3 (0x82) and MemoryVolume3 (0x92) differ by exactly
        /// 0x10.
        /// </summary>
        public const byte MemoryVolume1 = 0x90;
        public const byte MemoryVolume2 = 0x91;
        public const byte MemoryVolume3 = 0x92;
        public const byte MemoryVolume4 = 0x93;
        public const byte MemoryVolume5 = 0x94;
        public const byte MemoryVolume6 = 0x95;
        public const byte MemoryVolume7 = 0x96;
        public const byte MemoryVolume8 = 0x97;
        public const byte MemoryVolume9 = 0x98;
        public const byte MemoryVolume10 = 0x99;
        public const byte MemoryVolume11 = 0x9A;
        public const byte MemoryVolume12 = 0x9B;
        public const byte MemoryVolume13 = 0x9C;
        public const byte MemoryVolume14 = 0x9D;
        public const byte MemoryVolume15 = 0x9E;
        public const byte MemoryVolume16 = 0x9F;

        /// <summary>
        /// For N from 1 to 16, VolumeDataN is 0xEF + N. VolumeData16 reaches 0xFF, the top of the
        /// byte range, so no higher code fits this type. Codes 0xA0 to 0xEF have no names here.
        /// </summary>
        public const byte VolumeData1 = 0xF0;
        public const byte VolumeData2 = 0xF1;
        public const byte VolumeData3 = 0xF2;
        public const byte VolumeData4 = 0xF3;
        public const byte VolumeData5 = 0xF4;
        public const byte VolumeData6 = 0xF5;
        public const byte VolumeData7 = 0xF6;
        public const byte VolumeData8 = 0xF7;
        public const byte VolumeData9 = 0xF8;
        public const byte VolumeData10 = 0xF9;
        public const byte VolumeData11 = 0xFA;
        public const byte VolumeData12 = 0xFB;
        public const byte VolumeData13 = 0xFC;
        public const byte VolumeData14 = 0xFD;
        public const byte VolumeData15 = 0xFE;
        public const byte VolumeData16 = 0xFF;
        #endregion

        #endregion Device Registers

        /// <summary>
        /// Any construction throws InvalidOperationException, including a derived class chaining to
        /// this constructor. The type therefore works only as a holder of constants.
        /// </summary>
        protected RegisterCodes()
        {
            throw new System.InvalidOperationException();
        }
    }
}
