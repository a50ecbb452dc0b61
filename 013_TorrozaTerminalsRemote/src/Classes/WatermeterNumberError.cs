/*
 * Pairs a measurement point with the watermeter number inconsistency found for it. The constructor
 * stores both values as given and does not check either for null.
 */
using Torroza.Terminals.Remote.Models;

namespace Torroza.Terminals.Remote.Classes
{
    public class WatermeterNumberError
    {
        public MeasurementPoint MeasurementPoint { get; set; }
        public WatermeterNumberInconsistency Inconsistency { get; set; }

        public WatermeterNumberError(MeasurementPoint measurementPoint, WatermeterNumberInconsistency inconsistency)
        {
            this.MeasurementPoint = measurementPoint;
            this.Inconsistency = inconsistency;
        }
    }
}
