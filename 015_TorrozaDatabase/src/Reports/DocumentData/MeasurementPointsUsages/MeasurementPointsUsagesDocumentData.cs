/*
 * Column identifiers for the measurement-point usage table and the fragmentary usage table, valued
 * from 0 in declared order, so reordering members changes their numbers.
 */
namespace Torroza.Database.Reports.DocumentData.MeasurementPointsUsages
{
    public enum MeasurementPointsTableColumn
    {
        Address,
        Name,
        Placement,
        MediumType,
        Usage,
        Errors,
        Warnings
    }

    public enum FragmentaryUsagesTableColumn
    {
        Address,
        Name,
        Placement,
        Terminal,
        DeviceType,
        SerialNumber,
        StartReadType,
        StartMeasurementDate,
        StartVolume,
        EndReadType,
        EndMeasurementDate,
        EndVolume,
        Usage
    }
}
