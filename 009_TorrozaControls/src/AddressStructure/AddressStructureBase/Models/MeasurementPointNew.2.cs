/*
 * Builds an editable copy of a measurement point and writes it through the local database Model:
 * SaveAsNew adds it, Save modifies the stored point, and SaveDeviceExchange applies a device
 * change to an existing point. The copy constructor fills the properties from a source point
 * through Coppy. The parameterless constructor leaves every property at its default, for a point
 * that is built up from scratch.
 */
using System;
using System.Collections.Generic;

using AT.Models.Devices;

using Torroza.Database.Local;
using Torroza.Models.Reads;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models
{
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

            // Values are copied as references, so Reads, AddressNode and MeasuredValue are shared
            // with the source point.
            Coppy(measurementPoint, this);
        }

        public String Name
        {
            get;
            set;
        }

        public UInt32 RadioNumber
        {
            get;
            set;
        }

        public Enum Model
        {
            get;
            set;
        }

        public Types Type
        {
            get;
            set;
        }

        public MeasuredValue MeasuredValue
        {
            get;
            set;
        }

        public String MeterNumber
        {
            get;
            set;
        }

        public IAddressNode AddressNode
        {
            get;
            set;
        }

        public LocationTypes Location
        {
            get;
            set;
        }

        public Boolean MainMeter
        {
            get;
            set;
        }

        public String Comments
        {
            get;
            set;
        }

        public IMeasurementPoint MainMeasurementPoint
        {
            get;
            set;
        }

        public Byte[] AesKey
        {
            get;
            set;
        }

        public ICollection<IRead> Reads
        {
            get;
            set;
        }

        public IMeasurementPoint SaveAsNew(Model database)
        {
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            return database.AddMeasurementPoint(this);
        }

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

            // The stored values come from old; from this instance only Model is taken here, while
            // Type and RadioNumber go to the database call as separate arguments.
            MeasurementPointNew measurementPointNew = new MeasurementPointNew(old) { Model = this.Model };

            // RadioNumber is a UInt32 cast to int; in an unchecked context a value above
            // Int32.MaxValue wraps to a negative number, e.g. 4294967295 becomes -1.
            return database.ModifyMeasurementPoint(measurementPointNew, this.Type, (int)this.RadioNumber);
        }

        public IMeasurementPoint Save(Model database)
        {
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            return database.ModifyMeasurementPoint(this);
        }

        /// <summary>
        /// A null source or target throws ArgumentNullException, and a target that is not a
        /// MeasurementPointNew throws ArgumentException; the constructor passes this, so the type
        /// check holds there.
        /// </summary>
        private static void Coppy(IMeasurementPoint from, IMeasurementPoint to)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            if ((to) is MeasurementPointNew)
            {
                (to as MeasurementPointNew).Name = from.Name;
                (to as MeasurementPointNew).RadioNumber = from.RadioNumber;
                (to as MeasurementPointNew).Type = from.Type;
                (to as MeasurementPointNew).Model = from.Model;
                (to as MeasurementPointNew).MeasuredValue = from.MeasuredValue;
                (to as MeasurementPointNew).MeterNumber = from.MeterNumber;
                (to as MeasurementPointNew).AddressNode = from.AddressNode;
                (to as MeasurementPointNew).Location = from.Location;
                (to as MeasurementPointNew).MainMeter = from.MainMeter;
                (to as MeasurementPointNew).Comments = from.Comments;
                (to as MeasurementPointNew).Reads = from.Reads;
            }
            else
            {
                throw new ArgumentException("Niepoprawna klasa");
            }
        }
    }
}
