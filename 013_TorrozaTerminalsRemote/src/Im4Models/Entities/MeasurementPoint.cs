/*
 * A measurement point is a leaf node that carries a meter number, device type, radio number and
 * read-state flags for one metering device, with its parent set to the AggregateNode it belongs
 * to. Its flags and location start unset and are filled in through the Set methods, which the
 * conversion code calls right after Create. Equality builds on the base Node checks (Id, ParentId,
 * Name) and then also compares the measurement type and the two read flags.
 */
using System;
using AT.Models.Devices;
using Torroza.Terminals.Remote.Im4Models.Enums;
using Torroza.Terminals.Remote.Im4Models.Interfaces;

namespace Torroza.Terminals.Remote.Im4Models.Entities
{
    using Types = AT.Models.Devices.Types;

    public class MeasurementPoint : Node, IDescription
    {
        public string MeasurementDeviceNumber { get; set; }

        public Types DeviceType { get; set; }

        public uint RadioNumber { get; set; }

        public int MeasurementTypeId { get; set; }

        public int? LocationId { get; set; }

        public bool? EventsRead { get; set; }

        public bool? SuccessRead { get; set; }

        public bool? ExceptionsRead { get; set; }

        /// <summary>
        /// Neither the constructor nor the Set methods shown here fill this array.
        /// </summary>
        public Exception[] Exceptions { get; set; }

        public MeasurementPoint(Guid id, string name, string address, string measurementDeviceNumber,
            Types deviceType, uint radioNumber, Guid routeId, int measurementTypeId, Guid nodeId,
            IGpsCoordinate gpsCoordinate) : base(id, name, address, routeId, gpsCoordinate, nodeId)

        {
            MeasurementTypeId = measurementTypeId;
            // A null meter number is replaced with a fixed placeholder string, so
            // MeasurementDeviceNumber is never null after construction.
            MeasurementDeviceNumber = measurementDeviceNumber ?? "Brak";
            RadioNumber = radioNumber;
            DeviceType = deviceType;
            // This repeats the ParentId that the base constructor already set from nodeId.
            ParentId = nodeId;
        }

        public static MeasurementPoint Create(Guid id, string name, string address, string measurementDeviceNumber,
            Types deviceType, uint radioNumber, Guid routeId, int measurementTypeId, Guid nodeId,
            IGpsCoordinate coordinate)
        {
            return new MeasurementPoint(id, name, address, measurementDeviceNumber,
                deviceType, radioNumber, routeId, measurementTypeId, nodeId, coordinate);
        }

        public void SetLocation(int? locationId)
        {
            LocationId = locationId;
        }

        public void SetEventsRead(bool? errorRead)
        {
            EventsRead = errorRead;
        }

        public void SetSuccessRead(bool? successRead)
        {
            SuccessRead = successRead;
        }

        public override string ToString()
        {
            // Prints the three nullable flags as S, F and E; a null flag prints as empty text.
            return $"{Name} Type {MeasurementTypeId} S:{SuccessRead} F:{EventsRead} E:{ExceptionsRead}";
        }

        /// <summary>
        /// Nullable equality treats two nulls as equal and null against false as different.
        /// ExceptionsRead, the meter number, the device type and the radio number are not compared.
        /// </summary>
        protected override bool OnEquals(Node node)
        {
            if (node is MeasurementPoint rh)
            {
                if (rh.MeasurementTypeId.Equals(MeasurementTypeId))
                {
                    if (rh.EventsRead.Equals(EventsRead))
                    {
                        if (rh.SuccessRead.Equals(SuccessRead))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
