/*
 * Defines the Wmbus-18-BH terminal and its register layout. The device reuses the 18-AH device,
 * including its unsupported register list, but reports software byte 0x0A, type AT_Wmbus_18_BH and
 * a single pulse weight of 1000 L per impulse. Its GetRegisters builds the nested
 * RegistersCollection, which lists every register this terminal knows: measurements, sixteen
 * monthly volume slots, events, configuration and EE registers. One Clock and one DeviceEvents
 * instance are shared by all event registers. The collection itself is passed to the registers
 * that select other registers, so the whole list is built as one unit.
 */
using AT.Prototypes;
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Communication.Registers.Coders;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_BH
{
    [AssemblyDevice(global::AT.Models.Devices.Types.AT_Wmbus_18_BH, 0x0A, 34)]
    [ModelDevice((byte)AtWmbus18Bh.V001, "Wmbus-18-BH")]
    [Serializable]
    public class Device : AT_Wmbus_18_AH.Device
    {
        public new AtWmbus18Bh Model { get { return (AtWmbus18Bh)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }
        public override global::AT.Models.Devices.Types Type { get { return global::AT.Models.Devices.Types.AT_Wmbus_18_BH; } }

        /// <summary>
        /// This chains to the 18-AH public constructor, which first assigns the AH model; the body
        /// then replaces it with the BH model.
        /// </summary>
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, Byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            this.Model = AtWmbus18Bh.V001;
        }
        /// <summary>
        /// Passing null selects the 18-AH protected constructor, because a TimeSpan can't be null.
        /// That constructor assigns no AH model, so only the BH model is ever set.
        /// </summary>
        public Device(CryptoEngineBase cryptoEngine, Byte[] cryptographicKey)
            : base(null, cryptoEngine, cryptographicKey)
        {
            this.Model = AtWmbus18Bh.V001;
        }

        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, Byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        public override IEnumerable<byte> SupportedSw { get { return new byte[] { 0x0a }; } }
        /// <summary>
        /// The collection takes the first entry of this list as the pulse weight for every volume,
        /// flow and threshold register. That first element therefore decides their scaling.
        /// </summary>
        public override ICollection<Enums.WaterMeterPulseTypes> AvailablePulseWeights { get { return new[] { Enums.WaterMeterPulseTypes.PULSE_1000_L_PER_IMP }; } }

        protected override AT_Wmbus_16_1.RegistersCollection GetRegisters()
        {
            // Here RegistersCollection resolves to the class declared in this namespace rather
            // than the 16_1 one, so the BH register list below is used.
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
    }

    /// <summary>
    /// Register layout for the 18-BH terminal. Only GetRegisters differs from the 16_1 base
    /// collection.
    /// </summary>
    public class RegistersCollection : AT_Wmbus_16_1.RegistersCollection
    {
        internal RegistersCollection(ICollection<Enums.WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters)
            : base(availablePulseWeights, unsupportedRegisters)
        {
        }

        /// <summary>
        /// Builds a fresh register array on each call.
        /// </summary>
        protected override IList<IRegister> GetRegisters()
        {
            // First() throws InvalidOperationException when the list is empty; for this device the
            // list holds only PULSE_1000_L_PER_IMP.
            var pulseWeight = AvailablePulseWeights.First();
            // These two instances are handed to every event register below and are also returned
            // as registers at the end of the array. All events therefore work against the same
            // clock and event state.
            var deviceEvents = new DeviceEvents();
            var clock = new Clock();
            // The sixteen VolumeSavedMonth registers take numbers 0x70 through 0x7F. The
            // water-leak threshold uses the 18-BH class, number 0xAA, rather than an inherited
            // one. CfgDiagnostic, CfgEvents and CfgRegisters receive this collection along with
            // the T1-mode register numbers.
            return new IRegister[] { 
            new Volume(pulseWeight, 10, global::AT.Models.Parameters.Units.CubicM, 0), 
            new Flow(pulseWeight, 10, global::AT.Models.Parameters.Units.CubicMPerH, 2),
            new DetectorsIntantageousValues(),
            new Voltage(),
            new BatteryEnergy(),
            new WorkingDays(),
            new ThresholdsOfDetectors(),
            new TipPosition(),
            new VolumeSavedMonth((byte)0x70, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x71, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x72, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x73, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x74, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x75, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x76, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x77, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x78, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x79, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x7a, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x7b, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x7c, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x7d, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x7e, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new VolumeSavedMonth((byte)0x7f, clock, pulseWeight, global::AT.Models.Parameters.Units.CubicM),
            new MagneticFieldEvent(clock, deviceEvents),
            new StrongLightingEvent(clock, deviceEvents),
            new DeviceRemovedEvent(clock, deviceEvents),
            new NoFlowEvent(clock, deviceEvents),
            new MinFlowEvent(clock, deviceEvents, pulseWeight, global::AT.Models.Parameters.Units.CubicM, 0),
            new MaxFlowEvent(clock, deviceEvents, pulseWeight, 10, global::AT.Models.Parameters.Units.CubicM, global::AT.Models.Parameters.Units.CubicMPerH, 0, 1),
            new ReverseFlowEvent(clock, deviceEvents, pulseWeight, global::AT.Models.Parameters.Units.CubicM, 0),
            new WaterLeakageEvent(clock, deviceEvents, pulseWeight, global::AT.Models.Parameters.Units.CubicM, 0),
            new ProcessorResetEvent(clock, deviceEvents),
            new ErrorTipEvent(clock, deviceEvents),
            new LowBatteryVoltageEvent(clock, deviceEvents),
            new WorkingTimeExceedBatteryLifeEvent(clock, deviceEvents),
            new BatteryPowerOverflowEvent(clock, deviceEvents),
            new AccessErrorEvent(clock, deviceEvents),
            new InstructionExecutedEvent(clock),
            new CfgManufacturerNumber(),
            new CfgVolume(pulseWeight, 10, global::AT.Models.Parameters.Units.CubicM, 0),
            new CfgDayOfLogin(),
            new CfgClock(),
            new CfgAutoreset(),
            new CfgStrongLightingEventThreshold(),
            new CfgNoFlowEventThreshold(pulseWeight,global::AT.Models.Parameters.Units.CubicM,global::AT.Models.Parameters.Units.CubicM,0),
            new CfgMinFlowEventThreshold(pulseWeight, 10, global::AT.Models.Parameters.Units.CubicM, global::AT.Models.Parameters.Units.CubicMPerH, 0, 2),
            new CfgMaxFlowEventThreshold(pulseWeight, 10, global::AT.Models.Parameters.Units.CubicMPerH, 1),
            new CfgReverseFlowEventThreshold(pulseWeight, 10, global::AT.Models.Parameters.Units.CubicM, 0),
            new AT_Wmbus_18_BH.Registers.CfgWaterLeakEventThreshold(pulseWeight, 10, global::AT.Models.Parameters.Units.CubicMPerH, 0),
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
    }
}
