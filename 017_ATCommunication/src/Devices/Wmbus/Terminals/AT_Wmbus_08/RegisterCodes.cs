/*
 * Maps each register of the AT_Wmbus_08 terminal to the one-byte register number that the register
 * classes return from their Number property. Several constants share a value, so one number can be
 * reached under more than one name. Which meaning applies depends on the register class that
 * reports the number, not on the constant's name. The class holds only constants and cannot be
 * created.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08 {
  public class RegisterCodes {
    public const byte Clock = 0;

    public const byte StandstillDays = 1;

    /// <summary>
    /// Same number as StandstillDays, so the two names are interchangeable as lookup keys. Changing
    /// only one of them splits them apart.
    /// </summary>
    public const byte Pulsing = 1;

    public const byte Volume = 2;

    public const byte ReverseVolume = 3;

    public const byte DefReversePulses = 4;

    public const byte MonthlyVolume = 5;

    public const byte VolumeHistory = 6;

    public const byte Flow10Sec = 7;

    /// <summary>
    /// FlowSec and Flow10Sec both resolve to 7.
    /// </summary>
    public const byte FlowSec = 7;

    public const byte ThresholdMin = 8;

    /// <summary>
    /// PeriodFlowSec shares 8 with ThresholdMin, just as the names below share 9, 10, 11 and 12
    /// pairwise.
    /// </summary>
    public const byte PeriodFlowSec = 8;

    public const byte ThresholdMax = 9;

    public const byte DefMaxFlow = 9;

    public const byte FlowVar = 10;

    public const byte FlowMin = 10;

    public const byte ThresholdStop = 11;

    public const byte PeriodFlowMin = 11;

    public const byte DefLeakage = 12;

    public const byte PeriodLeakage = 12;

    public const byte CfgFramePower = 13;

    public const byte CfgFramePeriod = 14;

    public const byte WmbusFramePower = 15;

    public const byte WmbusFramePeriod = 16;

    public const byte WmbusFrameConfiguration = 17;

    public const byte Pulse = 18;

    /// <summary>
    /// Ttl and Pulse are the same register number 18.
    /// </summary>
    public const byte Ttl = 18;

    public const byte RssiThreshold = 19;

    public const byte ActivationDays = 20;

    public const byte WorkHours = 21;

    public const byte WorkHoursOn = 21;

    public const byte WorkHoursOff = 22;

    public const byte LogOnDay = 22;

    public const byte DeviceEvents = 23;

    public const byte ExtrAmount = 24;

    public const byte ExtrFirstOccurence = 25;

    public const byte BorAmount = 26;

    public const byte BorFirstOccurence = 27;

    public const byte WdrAmount = 28;

    public const byte WdrFirstOccurence = 29;

    public const byte VoltageFirstOccurence = 30;

    public const byte MagneticFieldDuration = 31;

    public const byte MagneticFieldFirstExposure = 32;

    public const byte LightExplosureDuration = 33;

    /// <summary>
    /// LightExplosure and Det3Failure names share 33 and 34.
    /// </summary>
    public const byte Det3FailureDuration = 33;

    public const byte LightExplosureFirstOccurence = 34;

    public const byte Det3FailureFirstOccurence = 34;

    public const byte DeviceRemoveDuration = 35;

    public const byte DeviceRemoveFirstOcurence = 36;

    public const byte Det123Duration = 37;

    public const byte Det12Duration = 37;

    public const byte Det123FirstOcurence = 38;

    public const byte Det12FirstOcurence = 38;

    public const byte ReverseVolumeSum = 39;

    public const byte ReverseVolumeSumFirstOcurence = 40;

    public const byte LossSumPlus = 41;

    public const byte LossSumMinus = 42;

    public const byte FlowPeak = 42;

    public const byte LossFirstOccurence = 43;

    public const byte LeakeageFirstOcurence = 44;

    public const byte SumMaxPlus = 45;

    public const byte SumMaxMinus = 46;

    public const byte MaxFlowFirstOcurence = 47;

    public const byte Voltages = 48;

    public const byte Voltages12 = 48;

    /// <summary>
    /// Voltages, Voltages12 and Voltage1 are all 48. Voltage2 equals DetectorsCurrent at 49.
    /// </summary>
    public const byte Voltage1 = 48;

    public const byte Voltage2 = 49;

    public const byte DetectorsCurrent = 49;

    public const byte DefVoltageThreshold = 50;

    public const byte Temperature = 51;

    public const byte ClientDeviceNumber = 52;

    public const byte PinCode = 53;

    public const byte Control = 54;

    public const byte BatteryDays = 55;

    public const byte OsCcal = 56;

    public const byte DetectorsDiagnostics = 57;

    public const byte SumMinPlus = 58;

    public const byte SumMinMinus = 59;

    public const byte MinFlowFirstOccurence = 60;

    public const byte LeakageDuration = 61;

    public const byte BootVersion = 62;

    /// <summary>
    /// The protected constructor throws, so even a derived class cannot be instantiated, because
    /// its constructor must call this one. Members are used only through the type name.
    /// </summary>
    protected RegisterCodes() {
      throw new System.InvalidOperationException();
    }
  }
}
