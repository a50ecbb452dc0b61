/*
 * Read details a caller supplies: employee, fault, note id and note text.
 */
namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public interface IRead
    {
        int? EmployeeId { get; }
        int? FaultId { get; }
        int? NoteId { get; }
        string Note { get; }
    }
}
