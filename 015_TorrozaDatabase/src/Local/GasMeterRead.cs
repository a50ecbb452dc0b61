/*
 * Stores the volume, corrected volume, energy and two tariff volumes of a gas meter read tied to a
 * Read. Explicit IGasMeterRead members return the stored decimals unchanged, and IReadData.Read
 * returns the parent Read.
 */
using System;
using Torroza.Models.Reads;

namespace Torroza.Database.Local
{
  public class GasMeterRead : IGasMeterRead, IReadData
  {
    public decimal? Volume { get; set; }
    public decimal? VolumeCorrected { get; set; }
    public decimal? Energy { get; set; }
    public decimal? VolumeTariff1 { get; set; }
    public decimal? VolumeTariff2 { get; set; }
    public Guid Read_Id { get; set; }
    public virtual Read Read { get; set; }

    /// <summary>
    /// Code typed as IGasMeterRead reaches these members, while code typed as GasMeterRead reaches
    /// the public properties above; both see the same stored values.
    /// </summary>
    decimal? IGasMeterRead.Volume { get { return Volume; } set { throw new NotImplementedException(); } }
    decimal? IGasMeterRead.VolumeCorrected { get { return VolumeCorrected; } set { throw new NotImplementedException(); } }
    decimal? IGasMeterRead.Energy { get { return Energy; } set { throw new NotImplementedException(); } }
    decimal? IGasMeterRead.VolumeTariff1 { get { return VolumeTariff1; } set { throw new NotImplementedException(); } }
    decimal? IGasMeterRead.VolumeTariff2 { get { return VolumeTariff2; } set { throw new NotImplementedException(); } }

    IRead IReadData.Read { get { return Read; } set { throw new NotImplementedException(); } }
  }
}
