/*
 * Stores one diagnostic record tied to a Read, holding battery, radio and error values, and
 * exposes it through explicit IDiagnosticRead and IReadData members. Most members hand back the
 * stored value unchanged. The two battery durations are kept as seconds in long fields and are
 * turned into TimeSpan values when read.
 */
using System;
using Torroza.Models.Reads;
using AT.Models.Parameters;
using DateTime = System.DateTime;

namespace Torroza.Database.Local
{
  public class DiagnosticRead : IDiagnosticRead, IReadData
  {
    public DateTime? DeviceDate { get; set; }
    public string ManufacturerCode { get; set; }
    public decimal? Afc { get; set; }
    public int? Rssi { get; set; }
    public decimal? BatteryVoltage { get; set; }
    public int? ErrorCode { get; set; }
    public Guid Read_Id { get; set; }
    public long? BatteryTimeLeft { get; set; }
    public long? BatteryWorkTime { get; set; }

    TimeSpan? IDiagnosticRead.BatteryTimeLeft 
    { 
      // A stored 3600 yields a TimeSpan of one hour and null stays null; BatteryWorkTime below
      // follows the same rule.
      get { return BatteryTimeLeft.HasValue ? TimeSpan.FromSeconds(BatteryTimeLeft.Value) : (TimeSpan?)null; } 
      set { throw new NotImplementedException(); } 
    }

    DateTime? IDiagnosticRead.DeviceDate { get { return DeviceDate; } set { throw new NotImplementedException(); } }

    string IDiagnosticRead.ManufacturerCode { get { return ManufacturerCode; } set { throw new NotImplementedException(); } }

    decimal? IDiagnosticRead.Afc { get { return Afc; } set { throw new NotImplementedException(); } }

    int? IDiagnosticRead.Rssi { get { return Rssi; } set { throw new NotImplementedException(); } }

    decimal? IDiagnosticRead.BatteryVoltage { get { return BatteryVoltage; } set { throw new NotImplementedException(); } }

    TimeSpan? IDiagnosticRead.BatteryWorkTime
    {
      get { return BatteryWorkTime.HasValue ? TimeSpan.FromSeconds(BatteryWorkTime.Value) : (TimeSpan?)null; }
      set { throw new NotImplementedException(); }
    }

    int? IDiagnosticRead.ErrorCode { get { return ErrorCode; } set { throw new NotImplementedException(); } }

    public virtual Read Read { get; set; }

    IRead IReadData.Read { get { return Read; } set { throw new NotImplementedException(); } }

    /// <summary>
    /// An ordinary public property with no explicit interface mapping in this class.
    /// </summary>
    public IParameter[] AdditionalParameters { get; set; }
  }
}
