/*
 * Stores a heat cost divisor reading tied to a Read: period type and start, current and previous
 * indications and temperatures, and seal removal date. AccountingPeriodType and the explicit
 * IHeatDivisorRead members translate between the stored column types and the model's enum, uint
 * and renamed date members.
 */
using System;
using AT.Models.Reads;
using Torroza.Models.Reads;
using IRead = Torroza.Models.Reads.IRead;

namespace Torroza.Database.Local
{
  public class HeatDivisorRead : IHeatDivisorRead, IReadData
  {
    public Guid Read_Id { get; set; }
    public byte AccountingPeriodType_Id { get; set; }
    public DateTime? AccountingPeriodStartDate { get; set; }
    public long? Indication { get; set; }
    public decimal? AverageCurrentTemperature { get; set; }
    public long? PreviousAccountingPeriodIndication { get; set; }
    public decimal? PreviousAccountingAverageTemperature { get; set; }
    public DateTime? SealRemovalDate { get; set; }
    public virtual Read Read { get; set; }

    /// <summary>
    /// Wraps the byte id as a BillingPeriodType: setting the enum writes the id, and reading casts
    /// it back, so an id of 2 reads as the member whose value is 2.
    /// </summary>
    public BillingPeriodType AccountingPeriodType
    {
      get { return (BillingPeriodType)AccountingPeriodType_Id; }
      set { AccountingPeriodType_Id = (byte)value; }
    }


    DateTime? IHeatDivisorRead.AccountingPeriodStartDate { get { return AccountingPeriodStartDate; } set { AccountingPeriodStartDate = value; } }
    uint? IHeatDivisorRead.Indication { get { return (uint?)Indication; } set { throw new NotImplementedException(); } }
    decimal? IHeatDivisorRead.AverageCurrentTemperature { get { return AverageCurrentTemperature; } set { AverageCurrentTemperature = value; } }
    uint? IHeatDivisorRead.PreviousAccountingPeriodIndication { get { return (uint?)PreviousAccountingPeriodIndication; } set { PreviousAccountingPeriodIndication = (int?)value; } }
    decimal? IHeatDivisorRead.PreviousAccountingAverageTemperature { get { return PreviousAccountingAverageTemperature; } set { PreviousAccountingAverageTemperature = value; } }
    IRead IReadData.Read { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    /// <summary>
    /// Maps the interface's SealRemovalDateTime onto the SealRemovalDate column for both reads and
    /// writes.
    /// </summary>
    DateTime? IHeatDivisorRead.SealRemovalDateTime { get { return SealRemovalDate; } set { SealRemovalDate = value; } }
 }
}
