/*
 * Attaches to a manager and raises task-completed and availability-changed events.
 */
namespace AT.Prototypes
{
    public interface IManagableDatasource
    {
        event EventHandler<byte> OnTaskCompleted;

        event EventHandler<bool> OnAvailbilityChanged;

        IDataSourceManager Manager { get; set; }
    }
}
