/*
 * Builds the device's register list by overriding the base collection's GetRegisters. The using
 * aliases select the AT_Wmbus_17 versions of volume, flow, monthly volume, flow events, CfgVolume
 * and the flow thresholds over the same-named AT_Wmbus_16_1 types. Those versions take one
 * Watermeter register object, which is created first and shared. Flow, for example, takes its
 * pulse type and averaging duration from that object's decoded value. One DeviceEvents and one
 * Clock object are shared in the same way by the event registers. The constructor only forwards
 * the available pulse weights and unsupported registers to the base class.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Parameters;
using Volume = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Volume;
using Flow = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Flow;
using VolumeSavedMonth = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.VolumeSavedMonth;
using MinFlowEvent = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Events.MinFlowEvent;
using MaxFlowEvent = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Events.MaxFlowEvent;
using ReverseFlowEvent = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Events.ReverseFlowEvent;
using WaterLeakageEvent = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Events.WaterLeakageEvent;
using CfgVolume = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Cfg.CfgVolume;
using CfgNoFlowEventThreshold = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds.CfgNoFlowEventThreshold;
using CfgMinFlowEventThreshold = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds.CfgMinFlowEventThreshold;
using CfgMaxFlowEventThreshold = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds.CfgMaxFlowEventThreshold;
using CfgReverseFlowEventThreshold = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds.CfgReverseFlowEventThreshold;
using CfgWaterLeakEventThreshold = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds.CfgWaterLeakEventThreshold;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17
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
        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters) 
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
            // Create this before the registers that take it, and pass the same instance to all of
            // them. Flow reads its pulse type and average duration period from this object's Value
            // each time they are needed. While ValueObject is still null, Flow throws
            // AtValueFromRegisterIsNeededException with this register's Number. So this register
            // must hold a decoded value before the dependent registers can convert their values;
            // Flow also lists it in IsDependentOn. A separate instance per register would leave
            // the others without that value. Flow rejects a null instance with
            // ArgumentNullException.
            var watermeter = new Watermeter();

            // One DeviceEvents object is passed to every event register that takes it and to
            // CfgEvents. It is also an entry of the returned list, so all of them refer to the
            // same object that is itself handled as a register.
            var deviceEvents = new DeviceEvents();
            // One Clock is passed to all the event registers, including InstructionExecutedEvent,
            // and to the sixteen VolumeSavedMonth registers. It is also the last entry of the
            // list; CfgClock is a separate object.
            var clock = new Clock();

            // Units vary by register. Volume, CfgVolume, the monthly volumes and the min, reverse
            // and water-leak flow events use Units.L. Flow uses Units.LperH with 3 decimal places.
            // The no-flow and water-leak thresholds use Units.M3 and Units.M3perH with a last
            // argument of 0. CfgDiagnostic, CfgEvents and CfgRegisters receive this collection
            // itself, and CfgDiagnostic and CfgRegisters also get
            // AvailableRegistersNumbersInT1Mode. The shared watermeter, deviceEvents and clock
            // objects appear in the list next to the registers that use them.
            return new IRegister[]
            {
                new Volume(watermeter, Units.L, 3),
                new Flow(watermeter, Units.LperH, 3),
                
                new DetectorsIntantageousValues(),
                new Voltage(),
                new BatteryEnergy(),
                new WorkingDays(),
                new ThresholdsOfDetectors(),
                new TipPosition(),
                
                new VolumeSavedMonth(RegisterCodes.VolumeSaved1Month, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved2Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved3Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved4Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved5Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved6Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved7Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved8Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved9Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved10Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved11Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved12Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved13Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved14Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved15Months, clock, watermeter, Units.L),
                new VolumeSavedMonth(RegisterCodes.VolumeSaved16Months, clock, watermeter, Units.L),
                
                new MagneticFieldEvent(clock, deviceEvents),
                new StrongLightingEvent(clock, deviceEvents),
                new DeviceRemovedEvent(clock, deviceEvents),
                new NoFlowEvent(clock, deviceEvents),
                new MinFlowEvent(clock, deviceEvents, watermeter, Units.L, 3),
                new MaxFlowEvent(clock, deviceEvents, watermeter, Units.L, Units.LperH, 3, 3),
                new ReverseFlowEvent(clock, deviceEvents, watermeter, Units.L, 3),
                new WaterLeakageEvent(clock, deviceEvents, watermeter, Units.L, 3),
                new ProcessorResetEvent(clock, deviceEvents),
                new ErrorTipEvent(clock, deviceEvents),
                new LowBatteryVoltageEvent(clock, deviceEvents),
                new WorkingTimeExceedBatteryLifeEvent(clock, deviceEvents),
                new BatteryPowerOverflowEvent(clock, deviceEvents),
                new AccessErrorEvent(clock, deviceEvents),
                new InstructionExecutedEvent(clock),
                
                new CfgManufacturerNumber(),
                new CfgVolume(watermeter, Units.L, 3),
                new CfgDayOfLogin(),
                new CfgClock(),
                new CfgAutoreset(),
                new CfgStrongLightingEventThreshold(),
                new CfgNoFlowEventThreshold(watermeter, Units.M3, Units.M3, 0),
                new CfgMinFlowEventThreshold(watermeter, Units.L, Units.M3perH, 3, 2),
                new CfgMaxFlowEventThreshold(watermeter, Units.LperH, 3),
                new CfgReverseFlowEventThreshold(watermeter, Units.L, 3),
                new CfgWaterLeakEventThreshold(watermeter, Units.M3perH, 0),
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
                watermeter,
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
