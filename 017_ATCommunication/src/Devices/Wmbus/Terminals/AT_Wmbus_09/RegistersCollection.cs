  using System.Collections.Generic;
  using System.Linq;
  using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08;
  using AT.Communication.Registers;
  using AT.Communication.Registers.Coders;
  using AT.Meters;
  namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09 {
    /// <summary>
    /// Register collection for the AT_Wmbus_09 terminal, derived from the AT_Wmbus_08 collection.
    /// Constructor arguments pass straight to the base.
    /// </summary>
    public class RegistersCollection : Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.RegistersCollection {
      public RegistersCollection(ICollection<Enums.WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters) : base(availablePulseWeights, unsupportedRegisters) {}
      /// <summary>
      /// Builds the register list for this model. It keeps the AT_Wmbus_08 register set and swaps
      /// in this model's own ThresholdMin, ThresholdMax, ThresholdStop, DefLeakage and
      /// DefReversePulses.
      /// </summary>
      protected override IList<IRegister> GetRegisters() {
        // Only the first entry of AvailablePulseWeights sets the scale for every volume and flow
        // register in this collection, even when several weights are available. First() throws if
        // the collection is empty, so at least one pulse weight must be supplied.
        decimal num = WaterMeterPulse.GetPulseWeight(AvailablePulseWeights.First());
        // ThresholdStop is created before the array because DefLeakage takes this same instance
        // and it must also appear in the array.
        Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers.ThresholdStop meter = new Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers.ThresholdStop(num);
        // One DeviceEvents instance is shared by every event amount, first-occurrence and duration
        // register below, and it also appears in the array.
        Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DeviceEvents provider = new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DeviceEvents();
        // The same Clock instance goes into the array and into MonthlyVolume and VolumeHistory.
        Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Clock clock = new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Clock();
        // Several registers share instances: every register given clock reads against that same
        // Clock object, and every register given provider against that same DeviceEvents object.
        // DefLeakage is given the ThresholdStop instance, not a pulse weight. Creating a second
        // instance of any of these would break that sharing. The array order here is the order in
        // which the collection exposes its registers.
        return new IRegister[] { clock, new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.StandstillDays(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Volume(num), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.ReverseVolume(num), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers.DefReversePulses(num), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.MonthlyVolume(num, clock), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.VolumeHistory(num, clock), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Flow10Sec(num), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers.ThresholdMin(num), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers.ThresholdMax(num), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.FlowVar(num), meter, new Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers.DefLeakage(meter), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.CfgFramePower(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.CfgFramePeriod(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.WmbusFramePower(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.WmbusFramePeriod(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.WmbusFrameConfiguration(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Ttl(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.RssiThreshold(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.ActivationDays(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.WorkHours(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.LogOnDay(), provider, new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.ExtrAmount(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.ExtrFirstOccurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.BorAmount(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.BorFirstOccurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.WdrAmount(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.WdrFirstOccurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.VoltageFirstOccurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.MagneticFieldDuration(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.MagneticFieldFirstExposure(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.LightExplosureDuration(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.LightExplosureFirstOccurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DeviceRemoveDuration(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DeviceRemoveFirstOcurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Det123Duration(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Det123FirstOcurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.ReverseVolumeSum(num, provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.ReverseVolumeSumFirstOcurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.FlowPeak(num), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.LeakeageFirstOcurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.SumMaxPlus(num, provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.SumMaxMinus(num, provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.MaxFlowFirstOcurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Voltages(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DetectorsCurrent(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Temperature(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.ClientDeviceNumber(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.PinCode(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Control(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.BatteryDays(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.OsCcal(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DetectorsDiagnostics(), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.SumMinPlus(num, provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.SumMinMinus(num, provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.MinFlowFirstOccurence(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.LeakageDuration(provider), new Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.BootVersion() };
      }
    }
  }
