/*
 * Builds the register set of the AT_Wmbus_08 terminal and tells the base collection how to decode
 * its constant block. GetRegisters takes one pulse weight from the first available pulse type and
 * passes it to the volume and flow registers. It creates one Clock, one ThresholdStop and one
 * DeviceEvents instance that dependent registers share: MonthlyVolume and VolumeHistory take the
 * clock, DefLeakage takes ThresholdStop, and the event registers take DeviceEvents as their
 * event-configuration provider. Giving a dependent a fresh instance instead would cut it off from
 * the values read into the listed register.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Events;
using AT.Meters;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08 {
  public class RegistersCollection : RegistersCollectionHeaderA0 {
    /// <summary>
    /// Only the first element is used to pick the pulse weight.
    /// </summary>
    protected ICollection<WaterMeterPulseTypes> AvailablePulseWeights { get; private set; }

    public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters)
      : base(unsupportedRegisters) {
      AvailablePulseWeights = availablePulseWeights;
    }

    protected override IList<IRegister> GetRegisters() {
      // The collection must not be empty, since First throws InvalidOperationException on an empty
      // sequence. Its order decides which weight every scaled register uses.
      decimal MeterPulseWeight = WaterMeterPulse.GetPulseWeight(AvailablePulseWeights.First());

      // The same ThresholdStop object is listed as a register and passed to DefLeakage, so the
      // data read into it is what DefLeakage scales by.
      ThresholdStop thresholdStop = new ThresholdStop(MeterPulseWeight);
      // DeviceEvents is both a listed register and the provider handed to the alarm registers
      // below.
      DeviceEvents deviceEvents = new DeviceEvents();
      // Shared with MonthlyVolume and VolumeHistory, which receive this same listed instance.
      Clock clock = new Clock();

      return new IRegister[] {
        clock,
        new StandstillDays(),
        new Volume(MeterPulseWeight),
        new ReverseVolume(MeterPulseWeight),
        new DefReversePulses(MeterPulseWeight),
        new MonthlyVolume(MeterPulseWeight, clock),
        new VolumeHistory(MeterPulseWeight, clock),
        new Flow10Sec(MeterPulseWeight),
        new ThresholdMin(MeterPulseWeight),
        new ThresholdMax(MeterPulseWeight),
        new FlowVar(MeterPulseWeight),
        thresholdStop,
        new DefLeakage(thresholdStop),
        new CfgFramePower(),
        new CfgFramePeriod(),
        new WmbusFramePower(),
        new WmbusFramePeriod(),
        new WmbusFrameConfiguration(),
        new Ttl(),
        new RssiThreshold(),
        new ActivationDays(),
        new WorkHours(),
        new LogOnDay(),
        deviceEvents,
        new ExtrAmount(deviceEvents),
        new ExtrFirstOccurence(deviceEvents),
        new BorAmount(deviceEvents),
        new BorFirstOccurence(deviceEvents),
        new WdrAmount(deviceEvents),
        new WdrFirstOccurence(deviceEvents),
        new VoltageFirstOccurence(deviceEvents),
        new MagneticFieldDuration(deviceEvents),
        new MagneticFieldFirstExposure(deviceEvents),
        new LightExplosureDuration(deviceEvents),
        new LightExplosureFirstOccurence(deviceEvents),
        new DeviceRemoveDuration(deviceEvents),
        new DeviceRemoveFirstOcurence(deviceEvents),
        new Det123Duration(deviceEvents),
        new Det123FirstOcurence(deviceEvents),
        new ReverseVolumeSum(MeterPulseWeight, deviceEvents),
        new ReverseVolumeSumFirstOcurence(deviceEvents),
        new FlowPeak(MeterPulseWeight),
        new LeakeageFirstOcurence(deviceEvents),
        new SumMaxPlus(MeterPulseWeight, deviceEvents),
        new SumMaxMinus(MeterPulseWeight, deviceEvents),
        new MaxFlowFirstOcurence(deviceEvents),
        new Voltages(),
        new DetectorsCurrent(),
        new Temperature(),
        new ClientDeviceNumber(),
        new PinCode(),
        new Control(),
        new BatteryDays(),
        new OsCcal(),
        new DetectorsDiagnostics(),
        new SumMinPlus(MeterPulseWeight, deviceEvents),
        new SumMinMinus(MeterPulseWeight, deviceEvents),
        new MinFlowFirstOccurence(deviceEvents),
        new LeakageDuration(deviceEvents),
        new BootVersion(),
      };
    }

    /// <summary>
    /// Decodes Volume and DeviceEvents from the constant block, passing 1 and 5 as the coder's last
    /// argument. ConstantRegistersLength has to stay consistent with these two calls.
    /// </summary>
    protected override void DecodeConstantRegisters(byte[] encodedData) {
      Coder.DecodeRegister(this, RegisterCodes.Volume, encodedData, 1);
      Coder.DecodeRegister(this, RegisterCodes.DeviceEvents, encodedData, 5);
    }

    protected override int ConstantRegistersLength {
      // Six bytes make up the constant block that DecodeConstantRegisters reads.
      get { return 6; }
    }
  }
}
