/*
 * Zero-based column order: address and device details first, then the start read, then the end
 * read, and finally usage.
 */
namespace Torroza.Database.Reports.DocumentData.MeasurementPointsUsages
{
    public enum FragmentaryUsagesTableColumn
    {
        Address = 0,
        Name = 1,
        Placement = 2,
        Terminal = 3,
        DeviceType = 4,
        SerialNumber = 5,
        StartReadType = 6,
        StartMeasurementDate = 7,
        StartVolume = 8,
        EndReadType = 9,
        EndMeasurementDate = 10,
        EndVolume = 11,
        Usage = 12
    }
}
