/*
 * Builds the AT_Wmbus_18_AH register list by overriding the base collection's GetRegisters. It
 * reuses the AT_Wmbus_16_1 register types, except for its own CfgWaterLeakEventThreshold, which
 * the using alias selects. The list holds no watermeter register. Instead, one pulse weight is
 * taken from the available pulse weights and passed as a fixed value, with literal constants, into
 * each volume, flow, monthly-volume, flow-event and flow-threshold register. Shared DeviceEvents
 * and Clock objects link the event registers. The internal constructor only forwards its arguments
 * to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Parameters;
using CfgWaterLeakEventThreshold = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_AH.Registers.CfgWaterLeakEventThreshold;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_AH
{
    /// <summary>
    /// Represents the collection of registers of the device.
    /// </summary>
    public class RegistersCollection : AT_Wmbus_16_1.RegistersCollection
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistersCollection"/> class.
        /// </summary>
        /// <param name="availablePulseWeights">The available values of pulse weight.</param>
        /// <param name="unsupportedRegisters">The unsupported registers.</param>
        internal RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters)
            : base(availablePulseWeights, unsupportedRegisters)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the registers.
        /// </summary>
        /// <returns></returns>
        protected override IList<IRegister> GetRegisters()
        {
            // The first entry of AvailablePulseWeights becomes the fixed pulse weight for every
            // register that takes one, so each register keeps this value rather than one decoded
            // from the device. First throws InvalidOperationException when the collection is
            // empty, so at least one pulse weight is required. For CfgWaterLeakEventThreshold, the
            // literal 10 passed after it is stored as the average duration period, which is also
            // fixed when the register is built.
            var pulseWeight = AvailablePulseWeights.First();

            // One DeviceEvents object is shared by every event register that takes it and by
            // CfgEvents. It is also an entry of the list itself.
            var deviceEvents = new DeviceEvents();
            // One Clock is shared by the event registers, including InstructionExecutedEvent, and
            // by the sixteen VolumeSavedMonth registers. It is the list's last entry; CfgClock is
            // a separate object.
            var clock = new Clock();

            // CfgWaterLeakEventThreshold gets Units.LperH as its flow-threshold unit and 2 as the
            // flow decimal places, which go to its base class. Volume and CfgVolume get Units.L
            // with a last argument of 1. CfgDiagnostic, CfgEvents and CfgRegisters receive this
            // collection itself, and CfgDiagnostic and CfgRegisters also get
            // AvailableRegistersNumbersInT1Mode.
            return new IRegister[]
            {
                new Volume(pulseWeight, 10, Units.L, 1),
                new Flow(pulseWeight, 10, Units.LperH, 3),

                new DetectorsIntantageousValues(),
                new Voltage(),
                new BatteryEnergy(),
                new WorkingDays(),
                new ThresholdsOfDetectors(),
                new TipPosition(),

                new VolumeSavedMonth(RegisterCodes.VolumeSaved1Month, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved2Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved3Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved4Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved5Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved6Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved7Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved8Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved9Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved10Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved11Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved12Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved13Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved14Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved15Months, clock, pulseWeight, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved16Months, clock, pulseWeight, Units.L),

                new MagneticFieldEvent(clock, deviceEvents),
                new StrongLightingEvent(clock, deviceEvents),
                new DeviceRemovedEvent(clock, deviceEvents),
                new NoFlowEvent(clock, deviceEvents),
                new MinFlowEvent(clock, deviceEvents, pulseWeight, Units.L, 1),
                new MaxFlowEvent(clock, deviceEvents, pulseWeight, 10, Units.L, Units.LperH, 1, 2),
                new ReverseFlowEvent(clock, deviceEvents, pulseWeight, Units.L, 1),
                new WaterLeakageEvent(clock, deviceEvents, pulseWeight, Units.L, 1),
                new ProcessorResetEvent(clock, deviceEvents),
                new ErrorTipEvent(clock, deviceEvents),
                new LowBatteryVoltageEvent(clock, deviceEvents),
                new WorkingTimeExceedBatteryLifeEvent(clock, deviceEvents),
                new BatteryPowerOverflowEvent(clock, deviceEvents),
                new AccessErrorEvent(clock, deviceEvents),
                new InstructionExecutedEvent(clock),
                new CfgManufacturerNumber(),
                new CfgVolume(pulseWeight, 10, Units.L, 1),
                new CfgDayOfLogin(),
                new CfgClock(),
                new CfgAutoreset(),
                new CfgStrongLightingEventThreshold(),
                new CfgNoFlowEventThreshold(pulseWeight, Units.L, Units.L, 1),
                new CfgMinFlowEventThreshold(pulseWeight, 10, Units.L, Units.LperH, 1, 3),
                new CfgMaxFlowEventThreshold(pulseWeight, 10, Units.LperH, 2),
                new CfgReverseFlowEventThreshold(pulseWeight, 10, Units.L, 1),
                new CfgWaterLeakEventThreshold(pulseWeight, 10, Units.LperH, 2),
                new CfgLowBatteryVoltageThreshold(),
                new CfgWorkingTimeExceedBatteryLifeEventThreshold(),
                new CfgBatteryPowerOverflowEventThreshold(),
                new CfgAccessErrorEventThreshold(),
                new CfgPeriod(),
                new CfgSchedule(),
                new CfgAesKey(),
                new CfgDiagnostic(AvailableRegistersNumbersInT1Mode, this),
                new CfgEvents(deviceEvents, this),
                new CfgRegisters(AvailableRegistersNumbersInT1Mode, this),
                new CfgCalibration(),
                new CfgRangesOfDetectors(),
                new EeReset(),
                new EeBootloader(),
                new EeBatteryEnergy(),
                new EeFrequency(),
                deviceEvents,
                clock
            };
        }
        #endregion
    }
}
