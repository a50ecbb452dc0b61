/*
 * Wraps a measurement point for showing on a map, exposing its id, name, address, radio and meter
 * numbers and a display name for its measured value. It also holds a settable cluster and a map
 * location that notifies bindings when it changes. The location is either passed in or built from
 * the point's own latitude and longitude.
 */
using System;
using System.Globalization;
using AT.Models.Devices;
using Torroza.Controls.AddressStructure.AddressStructureBase.Converters;
using Torroza.Controls.Mvvm;
using Torroza.Database.Local;
using Torroza.Models.Routes;
using MapControl;

namespace Torroza.Maps
{
    public class MapMeasurementPoint : ViewModelBase
    {
        #region Private Members
        private readonly MeasurementPoint _measurementPoint;
        private Location _location;
        #endregion Private Members

        #region Public Properties

        public Guid Id => _measurementPoint.Id;

        public string Name => _measurementPoint.Name;

        public string Address => _measurementPoint.AddressNode.GetAddressString();

        public int RadioNumber => _measurementPoint.RadioNumber;

        public string MeterNumber => _measurementPoint.MeterNumber;

        /// <summary>
        /// The numeric id is cast to the MeasuredValue enum and run through the shared converter
        /// with null target type and parameter; the "as string" cast yields null if the converter
        /// returns anything other than a string.
        /// </summary>
        public string MeasuredValue => MeasuredValueToDisplayName.Convert((AT.Models.Devices.MeasuredValue)_measurementPoint.MeasuredValue_Id, null, null, CultureInfo.CurrentCulture) as string;

        public ClusterData Cluster { get; set; }

        public MeasurementPoint MeasurementPoint => _measurementPoint;

        public Location Location
        {
            get => _location;
            // Change notification lets bound map elements follow a reassigned location.
            set { _location = value; RaisePropertyChanged("Location"); }
        }

        #endregion Public Properties

        #region Конструктор

        public MapMeasurementPoint(MeasurementPoint measurementPoint, Location location)
        {
            _measurementPoint = measurementPoint ?? throw new ArgumentNullException(nameof(measurementPoint));
            // The given location is stored as is, null included.
            Location = location;
        }

        public MapMeasurementPoint(MeasurementPoint measurementPoint)
        {
            _measurementPoint = measurementPoint ?? throw new ArgumentNullException(nameof(measurementPoint));
            // Both coordinates must be present; a missing one throws ArgumentNullException naming
            // it.
            if (measurementPoint.Latitude == null) throw new ArgumentNullException("Latitude");
            if (measurementPoint.Longitude == null) throw new ArgumentNullException("Longitude");

            var longitude = Convert.ToDouble(measurementPoint.Longitude.Value);
            var latitude = Convert.ToDouble(measurementPoint.Latitude.Value);
            // Location takes latitude first, so the converted values are passed in that order.
            Location = new Location(latitude, longitude);
        }

        #endregion Конструктор

        /// <summary>
        /// Static, so every instance shares one converter.
        /// </summary>
        private static readonly MeasuredValueToDisplayName MeasuredValueToDisplayName = new MeasuredValueToDisplayName();
    }
}
