using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Devices;
using Torroza.Database.Local;
using Torroza.Models.Reads;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models
{
    /// <summary>
    /// An editable copy of a measurement point, saved as a new point or as a change to an existing
    /// one.
    /// </summary>
    public class MeasurementPointNew : IMeasurementPoint
    {
        public MeasurementPointNew()
        {

        }

        public MeasurementPointNew(IMeasurementPoint measurementPoint)
        {
            if (measurementPoint == null)
            {
                throw new ArgumentNullException("measurementPoint");
            }

            Copy(measurementPoint, this);
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public uint RadioNumber { get; set; }
        public Enum Model { get; set; }
        public Types Type { get; set; }
        public MeasuredValue MeasuredValue { get; set; }
        public string MeterNumber { get; set; }
        public IAddressNode AddressNode { get; set; }
        public LocationTypes Location { get; set; }
        public bool MainMeter { get; set; }
        public string Comments { get; set; }
        public IMeasurementPoint MainMeasurementPoint { get; set; }
        public byte[] AesKey { get; set; }
        public ICollection<IRead> Reads { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }

        /// <summary>
        /// Save as new. Used on copy measurePoint. 
        /// </summary>
        public IMeasurementPoint SaveAsNew(Model database)
        {
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            return database.AddMeasurementPoint(this);
        }

        /// <summary>
        /// Builds a copy of the old point that takes only Model from this object. This object's
        /// Type and RadioNumber go to the database call as separate arguments.
        /// </summary>
        public IMeasurementPoint SaveDeviceExchange(Model database, IMeasurementPoint old)
        {
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            if (old == null)
            {
                throw new ArgumentNullException("old");
            }

            var newOldPoint = new MeasurementPointNew(old);

            newOldPoint.Model = Model;

            // RadioNumber is a uint. Values above int.MaxValue turn negative in this cast, since
            // the code is not in a checked context.
            return database.ModifyMeasurementPoint(newOldPoint, Type, (int)RadioNumber);
        }

        /// <summary>
        /// Updated exist measurement point.
        /// </summary>
        public IMeasurementPoint Save(Model database)
        {
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            return database.ModifyMeasurementPoint(this);
        }

        /// <summary>
        /// The target must be a MeasurementPointNew, otherwise an ArgumentException is thrown. Id
        /// is copied only from a MeasurementPointNew or a MeasurementPoint source. For any other
        /// source the target keeps its own Id.
        /// </summary>
        public static void Copy(IMeasurementPoint from, IMeasurementPoint to)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            var toType = to as MeasurementPointNew;
            if (toType != null)
            {
                var fromType = from as MeasurementPointNew;
                if (fromType != null)
                {
                    toType.Id = fromType.Id;
                }
                else
                {
                    var fromTypeEntity = from as MeasurementPoint;
                    if (fromTypeEntity != null)
                    {
                        toType.Id = fromTypeEntity.Id;
                    }
                }

                toType.Name = from.Name;
                toType.RadioNumber = from.RadioNumber;
                toType.Type = from.Type;
                toType.Model = from.Model;
                toType.MeasuredValue = from.MeasuredValue;
                toType.MeterNumber = from.MeterNumber;
                // The AddressNode and Reads references are shared with the source, not duplicated.
                toType.AddressNode = from.AddressNode;
                toType.Location = from.Location;
                toType.MainMeter = from.MainMeter;
                toType.Comments = from.Comments;
                toType.Reads = from.Reads;
                toType.Latitude = from.Latitude;
                toType.Longitude = from.Longitude;
            }
            else
            {
                throw new ArgumentException("Niepoprawna klasa");
            }
        }
    }
}
