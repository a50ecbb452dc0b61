/*
 * Named route summary with read-only counts of devices and of event, successful and exception
 * reads.
 */
namespace Torroza.Terminals.Remote.Im4Models.Interfaces
{
    public interface IStatisticsRoute : IDescription
    {
        int DeviceCount { get; }
        int EventsReadCount { get; }
        int SuccessReadCount { get; }
        int ExceptionsReadCount { get; }
    }
}
