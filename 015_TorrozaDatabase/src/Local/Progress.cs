using System;
using System.Collections.Generic;

namespace Torroza.Database.Local
{
    /// <summary>
    /// Progress of writing a models set: a total and a completed count for each collection.
    /// </summary>
    public class Progress
    {
        /// <summary>
        /// The collections, by the bits GetProgressValue gives them.
        /// </summary>
        [Flags]
        public enum Collections : byte
        {
            AddressNode = 0x01,
            MeasurementPoint = 0x02,
            Route = 0x04,
            RouteAddressNode = 0x08,
            Read = 0x10,
            PinDeviceType = 0x20,
        }

        private Collections _collections;

        public Progress()
        {
        }

        public Progress(int routeTotal, int routeCompleted, int routeAddressNodeTotal, int routeAddressNodeCompleted,
            int measurementPointTotal, int measurementPointCompleted, int addressNodeTotal, int addressNodeCompleted,
            int readTotal, int readCompleted, int pinDeviceTypeTotal, int pinDeviceTypeCompleted)
        {
            RouteTotal = routeTotal;
            RouteCompleted = routeCompleted;
            RouteAddressNodeTotal = routeAddressNodeTotal;
            RouteAddressNodeCompleted = routeAddressNodeCompleted;
            MeasurementPointTotal = measurementPointTotal;
            MeasurementPointCompleted = measurementPointCompleted;
            AddressNodeTotal = addressNodeTotal;
            AddressNodeCompleted = addressNodeCompleted;
            ReadTotal = readTotal;
            ReadCompleted = readCompleted;
            PinDeviceTypeTotal = pinDeviceTypeTotal;
            PinDeviceTypeCompleted = pinDeviceTypeCompleted;
        }

        public ProgressStep ProgressStep { get; set; }

        /// <summary>
        /// True once a step is set (the default 0 means none), i.e. while the models set is being written.
        /// </summary>
        public bool InProgress => ProgressStep != 0;

        /// <summary>
        /// The step's text in the current language ("BuildingModel", "WritingData", ...).
        /// </summary>
        public string Message => ProgressStep == 0 ? string.Empty : Torroza.Assets.Languages.LanguageManager.String(ProgressStep.ToString());

        public int RouteTotal { get; set; }
        public int RouteCompleted { get; set; }
        public int RouteAddressNodeTotal { get; set; }
        public int RouteAddressNodeCompleted { get; set; }
        public int MeasurementPointTotal { get; set; }
        public int MeasurementPointCompleted { get; set; }
        public int AddressNodeTotal { get; set; }
        public int AddressNodeCompleted { get; set; }
        public int ReadTotal { get; set; }
        public int ReadCompleted { get; set; }
        public int PinDeviceTypeTotal { get; set; }
        public int PinDeviceTypeCompleted { get; set; }

        /// <summary>
        /// Starts over for the collections whose bits are set: every count goes back to 0.
        /// </summary>
        public void Reset(byte collections)
        {
            _collections = (Collections)collections;
            RouteTotal = RouteCompleted = RouteAddressNodeTotal = RouteAddressNodeCompleted = 0;
            MeasurementPointTotal = MeasurementPointCompleted = AddressNodeTotal = AddressNodeCompleted = 0;
            ReadTotal = ReadCompleted = PinDeviceTypeTotal = PinDeviceTypeCompleted = 0;
        }

        /// <summary>
        /// Percent completed of each collection being written.
        /// </summary>
        public Dictionary<Enum, decimal> ProgressStatus
        {
            get
            {
                var result = new Dictionary<Enum, decimal>();
                void Add(Collections c, int total, int completed)
                {
                    if (_collections.HasFlag(c)) result[c] = total == 0 ? 0 : Math.Min(100m, 100m * completed / total);
                }
                Add(Collections.AddressNode, AddressNodeTotal, AddressNodeCompleted);
                Add(Collections.MeasurementPoint, MeasurementPointTotal, MeasurementPointCompleted);
                Add(Collections.Route, RouteTotal, RouteCompleted);
                Add(Collections.RouteAddressNode, RouteAddressNodeTotal, RouteAddressNodeCompleted);
                Add(Collections.Read, ReadTotal, ReadCompleted);
                Add(Collections.PinDeviceType, PinDeviceTypeTotal, PinDeviceTypeCompleted);
                return result;
            }
        }
    }
}
