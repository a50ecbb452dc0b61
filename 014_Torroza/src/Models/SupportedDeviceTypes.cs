/*
 * Finds the device types able to deliver one or more measured values by filtering the
 * type-to-measured-value pairs in Helper.DeviceTypeMeasuredValue. A fixed list of device types is
 * always left out, and each type appears once in the result, in the order it was first met.
 */
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Models
{
    using AT.Models.Devices;

    public static class SupportedDeviceTypes
    {
        /// <summary>
        /// Wraps the single value in a one-element list and passes it to the list overload.
        /// </summary>
        public static List<Types> GetSupportedDeviceTypesInMeasuredValues(MeasuredValue measuredValue)
        {
            return GetSupportedDeviceTypesInMeasuredValues(new List<MeasuredValue>() { measuredValue });
        }

        /// <summary>
        /// Processes the measured values in list order, takes the key of every pair that matches,
        /// and appends each key not already present. Example: pairs (T1,X), (T2,X), (T3,Y) with
        /// values [Y, X] give [T3, T1, T2], and values [X, X] give [T1, T2]. An empty list gives an
        /// empty result, and a null list throws NullReferenceException.
        /// </summary>
        public static List<Types> GetSupportedDeviceTypesInMeasuredValues(List<MeasuredValue> measuredValues)
        {
            var list = new List<Types>();
            measuredValues.ForEach(elem =>
            {
                // The same exclusions, both the named ones and the numeric ones, apply to every
                // measured value, so changing which device types are offered means editing this
                // condition.
                Helper.DeviceTypeMeasuredValue.Where(e => e.Value == elem
                                    && e.Key != Types.AtWmbus02
                                    && e.Key != Types.AtWmbus051
                                    && e.Key != (Types)128
                                    && e.Key != (Types)129
                                    && e.Key != (Types)130
                                    && e.Key != Types.AtWmbus061
                                    && e.Key != (Types)132
                                    && e.Key != (Types)133
                                    && e.Key != (Types)344
                                    && e.Key != (Types)345
                                    && e.Key != (Types)346
                                    && e.Key != (Types)347
                                    && e.Key != (Types)348
                                    && e.Key != (Types)356
                                    && e.Key != (Types)357
                                    && e.Key != (Types)370
                                    && e.Key != (Types)371
                                    && e.Key != (Types)372
                                    && e.Key != (Types)373
                                    && e.Key != (Types)374
                                    && e.Key != (Types)375
                                    && e.Key != (Types)376
                                    && e.Key != (Types)377
                                    && e.Key != (Types)378
                                    && e.Key != (Types)379
                                    && e.Key != (Types)380
                                    && e.Key != (Types)395)
                                .Select(e => e.Key).ToList().ForEach(dt =>
                                                                {
                                                                    // Keeps each type only once, even when it matches
                                                                    // several values or the input repeats a value; each
                                                                    // candidate costs a linear search of the result
                                                                    // list.
                                                                    if (!list.Contains(dt))
                                                                    {
                                                                        list.Add(dt);
                                                                    }
                                                                });
            });
            return list;
        }
    }
}
