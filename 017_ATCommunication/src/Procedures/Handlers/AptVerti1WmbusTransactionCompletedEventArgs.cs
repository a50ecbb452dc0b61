/*
 * Transaction result extended with a TaskListAddProcedureResults object that only this assembly
 * can set.
 */
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Procedures.Handlers
{
    public class AptVerti1WmbusTransactionCompletedEventArgs : TransactionCompletedEventArgs
    {
        public TaskListAddProcedureResults Results { get; internal set; }
    }
}
