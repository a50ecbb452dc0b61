/*
 * Mutable contract for one read value with its type, unit, prefix, tariff, alarm and billing
 * period, and it requires Dispose.
 */
using System;
using AT.Models.Events;
using AT.Models.Reads;

namespace AT.Models.Parameters
{
  public interface IParameter : IDisposable
  {
    Types Type { get; set; }
    /// <summary>
    /// Value is an untyped Object, and ValueType states which representation it carries.
    /// </summary>
    Object Value { get; set; }
    ValueTypes ValueType { get; set; }
    Units? Unit { get; set; }
    String DevicePath { get; set; }

    Events.Types? AlarmType { get; set; }
    Byte? Tariff { get; set; }
    SiPrefixes? Prefix { get; set; }
    BillingPeriodType? BillingPeriodType { get; set; }

    String ValueToString();
  }
}
