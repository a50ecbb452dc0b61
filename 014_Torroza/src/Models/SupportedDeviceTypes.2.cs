/*
 * Finds which device types measure the given values by scanning Helper.DeviceTypeMeasuredValue,
 * whose entries pair a device type key with a measured value. The single-value overload wraps its
 * argument in a one-element list and delegates to the list overload.
 */
using AT.Models.Devices;
using AT.Models.Devices.Models;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Models
{
    public static class SupportedDeviceTypes
    {
        public static List<Types> GetSupportedDeviceTypesInMeasuredValues(MeasuredValue measuredValue)
        {
            return GetSupportedDeviceTypesInMeasuredValues(new List<MeasuredValue> { measuredValue });
        }
        public static List<Types> GetSupportedDeviceTypesInMeasuredValues(List<MeasuredValue> measuredValues)
        {
            var result = new List<Types>();

            // For each requested value, keeps the keys of entries whose value matches it, except
            // eight explicitly excluded device types, which are never returned. An empty list
            // yields an empty result.
            measuredValues.ForEach(elem => Helper.DeviceTypeMeasuredValue.Where(e => (e.Value == elem)
                                                                                     && e.Key != Types.AtWmbus02
                                                                                     && e.Key != Types.AtWmbus05
                                                                                     && e.Key != Types.AtWmbus012
                                                                                     && e.Key != Types.AtWmbus042
                                                                                     && e.Key != Types.AtWmbus072
                                                                                     && e.Key != Types.AtWmbus06
                                                                                     && e.Key != Types.AtWmbus092
                                                                                     && e.Key != Types.AtWmbus102)
                .Select(e => e.Key).ToList().ForEach(dt =>
                    {
                        // Removes duplicates while keeping first-seen order: if device type X
                        // matches two of the requested values, it appears once, at the position of
                        // its first match.
                        if (!result.Contains(dt))
                            result.Add(dt);
                    }));

            return result;
        }
    }
}
