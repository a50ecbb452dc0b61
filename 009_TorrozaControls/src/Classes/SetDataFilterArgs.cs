/*
 * Settable collection of filter criteria. The dates, measured value and device type are nullable,
 * so each can be left unset.
 */
using System;
using AT.Models.Devices;

namespace Torroza.Controls.Classes
{
    public class SetDataFilterArgs
    {
        public FilteredElementType ElementType { get; set; }
        public string ElementName { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public MeasuredValue? MeasuredValue { get; set; }
        public Types? DeviceType { get; set; }
    }
}
