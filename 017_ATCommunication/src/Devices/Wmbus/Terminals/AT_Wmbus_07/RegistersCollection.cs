/*
 * Builds the register list of the AT_Wmbus_07 terminal, mixing AT_Wmbus_08 registers with the
 * versions redefined for this terminal. The using aliases at the top pin each ambiguous name to
 * one family: DefLeakage and ReverseVolumeSum go to AT_Wmbus_08, and Det12Duration to this
 * terminal. Every GetRegisters call creates a new set of instances. Three of them are shared
 * inside one list: the clock, the stop threshold and the DeviceEvents register that every alarm
 * register consults.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers;
using DefLeakage = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DefLeakage;
using Det12Duration = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers.Det12Duration;
using Det12FirstOccurence = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers.Det12FirstOccurence;
using ReverseVolumeSum = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.ReverseVolumeSum;
using ReverseVolumeSumFirstOcurence = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.ReverseVolumeSumFirstOcurence;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07
{
    /// <summary>
    /// Adds only the register list. The constructor passes pulse weights and unsupported registers
    /// straight to the base, and AvailablePulseWeights is read back from there.
    /// </summary>
    public class RegistersCollection: AT_Wmbus_08.RegistersCollection
    {
        public RegistersCollection(ICollection<Enums.WaterMeterPulseTypes> availablePulseWeights,
                                   Communication.Registers.Coders.UnsupportedRegisters unsupportedRegisters) : base(
            availablePulseWeights, unsupportedRegisters)
        { }

        /// <summary>Zwraca wymagane instancje rejestów. Wywolywane podczas każdego cyklu odczytu (np. 24h).</summary>
        /// <returns>Instancje rejestrów.</returns>
        protected override IList<Communication.Registers.IRegister> GetRegisters()
        {
            
            // Only the first available pulse type is used. Device supplies a one-entry list of
            // PULSE_2_5_L_PER_IMP, and an empty list makes First throw InvalidOperationException.
            // The resulting weight sizes every volume, flow and sum register below.
            var pulseWeight = Meters.WaterMeterPulse.GetPulseWeight(AvailablePulseWeights.First());
            // Created separately because DefLeakage receives this same instance instead of
            // building its own threshold.
            var thresholdStop = new AT_Wmbus_08.Registers.ThresholdStop(pulseWeight);
            // One DeviceEvents instance is read as a register and also handed to each alarm
            // register as its event-configuration provider. As a result, all of them resolve event
            // types through the same configuration table.
            var deviceEvents = new DeviceEvents();
            // The clock is shared with MonthlyVolumePlus and VolumeHistoryPlus, which receive it
            // alongside the pulse weight.
            var clock = new AT_Wmbus_08.Registers.Clock();

            // Registers given pulseWeight convert raw pulse counts, those given deviceEvents
            // contribute alarm details, and the rest take no dependencies. DefReversePulses,
            // DeviceEvents, the Det3Failure, Det12 and Loss registers, DefVoltageThreshold and
            // DetectorsDiagnostics come from this terminal's own Registers namespace rather than
            // AT_Wmbus_08.
            return new Communication.Registers.IRegister[]
                          {
                              clock,
                              new AT_Wmbus_08.Registers.Volume(pulseWeight),
                              new AT_Wmbus_08.Registers.ReverseVolume(pulseWeight),
                              new DefReversePulses(pulseWeight),
                              new MonthlyVolumePlus(pulseWeight, clock),
                              new VolumeHistoryPlus(pulseWeight, clock),
                              new AT_Wmbus_08.Registers.Flow10Sec(pulseWeight),
                              new AT_Wmbus_08.Registers.ThresholdMin(pulseWeight),
                              new AT_Wmbus_08.Registers.ThresholdMax(pulseWeight),
                              new AT_Wmbus_08.Registers.FlowVar(pulseWeight),
                              thresholdStop,
                              new DefLeakage(thresholdStop),
                              new AT_Wmbus_08.Registers.CfgFramePower(),
                              new AT_Wmbus_08.Registers.CfgFramePeriod(),
                              new AT_Wmbus_08.Registers.WmbusFramePower(),
                              new AT_Wmbus_08.Registers.WmbusFramePeriod(),
                              new AT_Wmbus_08.Registers.WmbusFrameConfiguration(),
                              new AT_Wmbus_08.Registers.Ttl(),
                              new AT_Wmbus_08.Registers.RssiThreshold(),
                              new AT_Wmbus_08.Registers.ActivationDays(),
                              new AT_Wmbus_08.Registers.WorkHours(),
                              deviceEvents,
                              //alarms
                              new AT_Wmbus_08.Registers.ExtrAmount(deviceEvents),
                              new AT_Wmbus_08.Registers.ExtrFirstOccurence(deviceEvents),
                              new AT_Wmbus_08.Registers.BorAmount(deviceEvents),
                              new AT_Wmbus_08.Registers.BorFirstOccurence(deviceEvents),
                              new AT_Wmbus_08.Registers.WdrAmount(deviceEvents),
                              new AT_Wmbus_08.Registers.WdrFirstOccurence(deviceEvents),
                              new AT_Wmbus_08.Registers.VoltageFirstOccurence(deviceEvents),
                              new MagneticFieldDurationPlus(deviceEvents),
                              new AT_Wmbus_08.Registers.MagneticFieldFirstExposure(deviceEvents),
                              new Det3FailureDuration(deviceEvents),
                              new Det3FailureFirstOccurence(deviceEvents),
                              new AT_Wmbus_08.Registers.DeviceRemoveDuration(deviceEvents),
                              new AT_Wmbus_08.Registers.DeviceRemoveFirstOcurence(deviceEvents),
                              new Det12Duration(deviceEvents),
                              new Det12FirstOccurence(deviceEvents),
                              new ReverseVolumeSum(pulseWeight, deviceEvents),
                              new ReverseVolumeSumFirstOcurence(deviceEvents),
                              new LossSumPlus(pulseWeight, deviceEvents),
                              new LossSumMinus(pulseWeight, deviceEvents),
                              new LossFirstOccurence(deviceEvents),
                              new AT_Wmbus_08.Registers.LeakeageFirstOcurence(deviceEvents),
                              new AT_Wmbus_08.Registers.SumMaxPlus(pulseWeight, deviceEvents),
                              new AT_Wmbus_08.Registers.SumMaxMinus(pulseWeight, deviceEvents),
                              new AT_Wmbus_08.Registers.MaxFlowFirstOcurence(deviceEvents),
                              new Voltages12(), 
                              new DefVoltageThreshold(), 
                              new Temperature(),
                              new AT_Wmbus_08.Registers.ClientDeviceNumber(), 
                              new AT_Wmbus_08.Registers.PinCode(), 
                              new AT_Wmbus_08.Registers.Control(),
                              new AT_Wmbus_08.Registers.BatteryDays(), 
                              new AT_Wmbus_08.Registers.OsCcal(),
                              new DetectorsDiagnostics(),
                              new AT_Wmbus_08.Registers.SumMinPlus(pulseWeight, deviceEvents),
                              new AT_Wmbus_08.Registers.SumMinMinus(pulseWeight, deviceEvents),
                              new AT_Wmbus_08.Registers.MinFlowFirstOccurence(deviceEvents),
                              new AT_Wmbus_08.Registers.LeakageDuration(deviceEvents),
                              new AT_Wmbus_08.Registers.BootVersion()
                          };
        }
    }
}
