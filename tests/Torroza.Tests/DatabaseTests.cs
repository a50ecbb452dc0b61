using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using AT.Models.Devices;
using Torroza.Database.Local;
using Torroza.Models;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Xunit;
using Read = Torroza.Database.Local.Read;

namespace Torroza.Tests
{
    public class DatabaseTests : IDisposable
    {
        private class Node : IAddressNode
        {
            public string Name { get; set; }
            public IAddressNode Parent { get; set; }
            public ICollection<IAddressNode> Childrens { get; set; } = new List<IAddressNode>();
            public AddressNodeTypes Type { get; set; }
            public ICollection<IMeasurementPoint> MeasurementPoints { get; set; } = new List<IMeasurementPoint>();
            public string Comment { get; set; }
            public string Owner { get; set; }
            public ICollection<IRouteAddressNode> RouteAddressNode { get; set; } = new List<IRouteAddressNode>();
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
        }

        private class Point : IMeasurementPoint
        {
            public Types Type { get; set; } = Types.AtWmbus01;
            public Enum Model { get; set; } = AT.Models.Devices.Models.AtWmbus01.Basic;
            public uint RadioNumber { get; set; }
            public byte[] AesKey { get; set; }
            public string Name { get; set; }
            public MeasuredValue MeasuredValue { get; set; } = MeasuredValue.ColdWaterVolume;
            public string MeterNumber { get; set; }
            public IAddressNode AddressNode { get; set; }
            public LocationTypes Location { get; set; }
            public bool MainMeter { get; set; }
            public IMeasurementPoint MainMeasurementPoint { get; set; }
            public string Comments { get; set; }
            public ICollection<IRead> Reads { get; set; } = new List<IRead>();
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
        }

        private class WaterRead : IRead, IWaterMeterRead
        {
            public ReadTypes ReadType { get; set; } = ReadTypes.Instant;
            public DateTime MeasurementDate { get; set; }
            public ICollection<IReadData> Data { get; set; }
            public IMeasurementPoint MeasurementPoint { get; set; }
            public bool? SureReading { get; set; }
            public bool? HasAlarmsStandingMeters { get; set; }
            public decimal? Volume { get; set; }
            public decimal? ReversVolume { get; set; }
            public string ManufacturerNumber { get; set; }
            IRead IReadData.Read { get => this; set { } }
        }

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "torroza-db-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        private static WaterRead NewRead(Point point, DateTime date, decimal volume)
        {
            var read = new WaterRead { MeasurementPoint = point, MeasurementDate = date, Volume = volume };
            read.Data = new List<IReadData> { read };
            return read;
        }

        [Fact]
        public void NewDatabaseKeepsNodesPointsAndReadsAfterSaveAndReopen()
        {
            var file = Path.Combine(_dir, "data.sdf");
            var building = new Node { Name = "5", Type = AddressNodeTypes.Building, Parent = new Node { Name = "Main", Type = AddressNodeTypes.Street } };
            var point = new Point { Name = "WM1", RadioNumber = 1234, AddressNode = building };
            var model = new Model(_dir);
            {
                model.AddAddressNode(building);
                model.AddMeasurementPoint(point);
                model.AddRead(NewRead(point, new DateTime(2024, 1, 1), 10.5m));
                model.AddRead(NewRead(point, new DateTime(2024, 2, 1), 12.25m));
                model.SaveAs(file, false);
                Assert.Throws<Exception>(() => model.SaveAs(file, false));
                model.Dispose();
            }

            Assert.Equal(new System.Version(2, 0, 5), Model.GetDatabaseVersion(file));
            model = new Model(_dir, file);
            {
                var stored = model.MeasurementPoint.Single(e => e.RadioNumber == 1234);
                Assert.Equal("Main", stored.AddressNode.AddressNode2.Name);
                Assert.Equal(new[] { 10.5m, 12.25m }, stored.Read.OrderBy(e => e.MeasurementDate).Select(e => e.WaterMeterRead.Volume.Value));
                Assert.Equal(ReadTypes.Instant, ((IRead)stored.Read.First()).ReadType);
                Assert.Throws<InvalidDataException>(() => model.AddRead(NewRead(point, new DateTime(2024, 1, 1), 1m)));
                model.Dispose();
            }
        }
    }
}
