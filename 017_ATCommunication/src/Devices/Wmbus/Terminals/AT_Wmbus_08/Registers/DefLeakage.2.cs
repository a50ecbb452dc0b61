/*
 * Scales a one-byte register by the first byte of ThresholdStop's raw data: value = raw × that
 * byte, and writing divides back. Every range property and both coding methods throw while
 * ThresholdStop has no data, so ThresholdStop must be read first, which IsDependentOn reports. If
 * DefLeakage is decoded too early, it subscribes to ThresholdStop's PropertyChanged and decodes
 * itself again once ThresholdStop changes.
 */
using AT.Communication.Registers;
using System;
using System.ComponentModel;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers {
  public class DefLeakage : Register<Decimal> {
    /// <summary>
    /// Raw default 0x11 (17). With a ThresholdStop byte of 5, DefaultValue is 85.
    /// </summary>
    const byte DefaultRegisterValue = 0x11;
    protected readonly ThresholdStop ThresholdStop;

    public virtual Decimal DefaultValue {
      get {
        if (ThresholdStop.Data == null)
          throw new Exception(String.Format("Data from register {0} is required", ThresholdStop.GetType().Name));
        return CalculateValue(DefaultRegisterValue);
      }
    }

    public virtual Decimal MaxValue {
      get {
        if (ThresholdStop.Data == null)
          throw new Exception(String.Format("Data from register {0} is required", ThresholdStop.GetType().Name));
        return CalculateValue(0xFF);
      }
    }

    public Decimal MinValue {
      get {
        if (ThresholdStop.Data == null)
          throw new Exception(String.Format("Data from register {0} is required", ThresholdStop.GetType().Name));
        return CalculateValue(0x00);
      }
    }

    private Decimal CalculateValue(byte registerBase) {
      // Example: raw 0xFF with multiplier 5 gives a MaxValue of 1275.
      return registerBase * ThresholdStop.Data[0];
    }

    public override IRegister[] IsDependentOn { get { return new IRegister[] { ThresholdStop }; } }

    public DefLeakage(ThresholdStop thresholdStop) {
      if (thresholdStop == null)
        throw new ArgumentNullException("thresholdStop");
      ThresholdStop = thresholdStop;
    }

    public override byte Length { get { return 1; } set {} }
    public override byte Number { get { return RegisterCodes.DefLeakage; } }
    public override bool IsReadOnly { get { return false; } }

    private void ThresholdStopPropertyChangedDecode(object s, PropertyChangedEventArgs e) {
      // Runs on any property change of ThresholdStop, so the stored Data is recalculated with the
      // new multiplier while IsRead is true.
      if (IsRead)
        Decode(Data);
    }

    protected override decimal OnDecode(byte[] data) {
      if (ThresholdStop.Data == null) {
        // Removing before adding keeps a single subscription however often decoding fails.
        ThresholdStop.PropertyChanged -= ThresholdStopPropertyChangedDecode;
        ThresholdStop.PropertyChanged += ThresholdStopPropertyChangedDecode;
        throw new Exception(String.Format("Data from register {0} is required", ThresholdStop.GetType().Name));
      }
      return CalculateValue(data[0]);
    }

    protected override byte[] OnEncode(Decimal value) {
      if (ThresholdStop.Data == null)
        throw new Exception(String.Format("Data from register {0} is required", ThresholdStop.GetType().Name));

      if (value < MinValue || value > MaxValue)
        throw new Exception(String.Format("value out of range <{0}, {1}>", MinValue, MaxValue));

      byte registerValue = DefaultRegisterValue;
      var multiplier = ThresholdStop.Data[0];
      // With a multiplier of 0, MinValue and MaxValue are both 0, so only 0 passes the check and
      // the default byte 0x11 is written instead of dividing by zero. Otherwise division
      // truncates: 87 with multiplier 5 writes 17, which reads back as 85.
      if (multiplier != 0)
        registerValue = (byte)(value / multiplier);

      return new byte[] { registerValue };
    }
  }
}
