/*
 * Pairs a measurement point with the kind of water-meter number mismatch found for it, so each
 * problem can be passed around as one object.
 */
using Torroza.Terminals.WindowsMobile.Models;

namespace Torroza.Terminals.WindowsMobile.Classes
{
    public class WatermeterNumberError
    {
        public MeasurementPoint MeasurementPoint { get; set; }

        public WatermeterNumberInconsistency Inconsistency { get; set; }

        public WatermeterNumberError(MeasurementPoint measurementPoint, WatermeterNumberInconsistency inconsistency)
        {
            MeasurementPoint = measurementPoint;
            Inconsistency = inconsistency;
        }
    }

    /// <summary>
    /// Members carry explicit values 0 and 1, so their numbers stay fixed if the order changes.
    /// </summary>
    public enum WatermeterNumberInconsistency
    {
        EmptyMeasurementPointDataNumberInRead = 0,
        MeasurementPointDataOtherThenInRead = 1
    }
}
