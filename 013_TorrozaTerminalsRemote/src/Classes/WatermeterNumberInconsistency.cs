/*
 * Enumeration with fixed codes 0 and 1, so stored numeric values stay stable if members are
 * reordered.
 */
namespace Torroza.Terminals.Remote.Classes
{
    public enum WatermeterNumberInconsistency
    {
        EmptyMeasurementPointDataNumberInRead = 0,
        MeasurementPointDataOtherThenInRead = 1
    }
}
