/*
 * Stores one alarm entry tied to a Read in storage-shaped columns. Explicit IAlarmRead and
 * IReadData members convert those columns into model types: the type id becomes a Types value,
 * stored seconds become a TimeSpan, and the parent row is returned as IRead.
 */
using System;
using AT.Models.Events;
using Torroza.Models.Reads;

namespace Torroza.Database.Local
{
  public class AlarmRead : IAlarmRead, IReadData
  {
    public int? Count { get; set; }
    public int? Duration { get; set; }
    public decimal? Volume { get; set; }
    public int AlarmType_Id { get; set; }
    public DateTime? FirstOccurrence { get; set; }
    public DateTime? LastOccurrence { get; set; }
    public Guid Id { get; set; }
    public Guid Read_Id { get; set; }
    public bool? IsActive { get; set; }
    public bool? IsStored { get; set; }
    public virtual Read Read { get; set; }
    Types IAlarmRead.AlarmType { get { return (Types)AlarmType_Id; } set { throw new NotImplementedException(); } }
    /// <summary>
    /// Duration holds whole seconds, so 90 is exposed as a TimeSpan of 1 minute 30 seconds, and
    /// null stays null.
    /// </summary>
    TimeSpan? IAlarmRead.Duration { get { return Duration.HasValue ? TimeSpan.FromSeconds(Duration.Value) : (TimeSpan?)null; } set { throw new NotImplementedException(); } }
    decimal? IAlarmRead.Volume { get { return Volume; } set { throw new NotImplementedException(); } }
    DateTime? IAlarmRead.FirstOcurence { get { return FirstOccurrence; } set { throw new NotImplementedException(); } }
    DateTime? IAlarmRead.LastOcurence { get { return LastOccurrence; } set { throw new NotImplementedException(); } }

    IRead IReadData.Read { get { return Read; } set { throw new NotImplementedException(); } }
  }
}
