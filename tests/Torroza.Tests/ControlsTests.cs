using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Devices;
using Torroza.Controls.AddressStructure.CheckableAddressStructure.ViewModels;
using Torroza.Controls.Mvvm.Classes;
using Torroza.Controls.Reports.WaterBilance;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Xunit;

namespace Torroza.Tests
{
    public class ControlsTests
    {
        public class Row
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public int Volume { get; set; }
            public DateTime MeasuredDate { get; set; }
        }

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

        private class TestProgram : Torroza.Models.Program
        {
            public TestProgram() { Current = this; }
            public override string AssemblyVersion { get; protected set; } = string.Empty;
            public override string FullSemVer { get; protected set; }
        }

        private static readonly Row[] Rows =
        {
            new Row { Id = 1, Name = "A1", Volume = 5 },
            new Row { Id = 2, Name = "A2", Volume = 20 },
            new Row { Id = 3, Name = "B1", Volume = 30 },
            new Row { Id = 4, Name = "A3", Volume = 15 },
            new Row { Id = 5, Name = "A4", Volume = 10 },
        };

        [Fact]
        public void PageDescriptorFiltersSortsAndPagesReads()
        {
            var filters = new List<FilterDescriptor>
            {
                new FilterDescriptor("Name", FilterOperator.StartsWith, "A", FilterType.String),
                new FilterDescriptor("Volume", FilterOperator.IsGreaterThanOrEqualTo, "10", FilterType.Int),
            };
            var page = new PageDescriptor<Row>(1, 2, new List<SortDescriptor> { new SortDescriptor("Volume", "desc") }, filters);

            var result = page.GetQuery(Rows.AsQueryable()).Select(r => r.Id).ToArray();

            // A2 (20), A3 (15), A4 (10) match; the second page of size 2 after the first row holds A3 and A4.
            Assert.Equal(new[] { 4, 5 }, result);
            Assert.Equal(3, page.GetQueryWithFilterOnly(Rows.AsQueryable()).Count());
        }

        [Fact]
        public void FilterWithoutValueIsLeftOutAndDefaultOrderIsById()
        {
            var filters = new List<FilterDescriptor>
            {
                new FilterDescriptor("MeasuredDate", FilterOperator.IsGreaterThan, "not a date", FilterType.DateTime),
                new FilterDescriptor("Name", FilterOperator.Contains, "1", FilterType.String),
                new FilterDescriptor("ShowOnlyOneReadPerMeter", FilterOperator.IsEqualTo, true, FilterType.Boolean),
            };
            var page = new PageDescriptor<Row>(0, 10, null, filters);

            Assert.Equal(new[] { 1, 3 }, page.GetQuery(Rows.AsEnumerable().Reverse().AsQueryable()).Select(r => r.Id).ToArray());
        }

        [Fact]
        public void CheckableAddressStructureShowsOptionalNodesOnlyAbovePoints()
        {
            var street = new Node { Name = "Main", Type = AddressNodeTypes.Street };
            var b5 = new Node { Name = "5", Type = AddressNodeTypes.Building, Parent = street };
            var b7 = new Node { Name = "7", Type = AddressNodeTypes.Building, Parent = street };
            var other = new Node { Name = "Side", Type = AddressNodeTypes.Street };
            var p1 = new Point { Name = "WM1", RadioNumber = 1, AddressNode = b5 };
            var p2 = new Point { Name = "WM2", RadioNumber = 2, AddressNode = b5 };
            var vm = new CheckableAddressStructureViewModel();

            vm.SetModels(new IMeasurementPoint[] { p1, p2 }, new IMeasurementPoint[] { p2 }, new IAddressNode[] { street, b5, b7, other });

            var root = Assert.Single(vm.RootNodes);
            Assert.Same(street, ((CheckableAddressNodeViewModel)root).Node);
            var building = Assert.IsType<CheckableAddressNodeViewModel>(Assert.Single(root.Childrens));
            Assert.Same(b5, building.Node);
            Assert.Equal(2, building.Childrens.Count);
            Assert.Equal(4, vm.AllNodes.Count);
            Assert.Equal(new IMeasurementPoint[] { p2 }, vm.GetCheckedMeasurementPoints().ToArray());
            Assert.Equal(1, vm.CheckedMeasurePointsCount);
        }

        [Fact]
        public void WaterBalanceNeedsANameAndAReadKind()
        {
            if (Torroza.Models.Program.Current == null) new TestProgram();
            var main = new Point { Name = "Main meter", RadioNumber = 9, MainMeter = true };
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "torroza-wb-" + Guid.NewGuid().ToString("N"));
            var model = new Torroza.Database.Local.Model(dir);
            var vm = new WaterBilanceViewModel(main, model);
            Assert.True(vm.Validate());
            Assert.Contains("Main meter", vm.Name);

            vm.IsLoggedReadTypes = false;
            Assert.False(vm.Validate());
            vm.IsInstantReadTypes = true;
            vm.Name = "Balance";
            Assert.True(vm.Validate());
            model.Dispose();
            System.IO.Directory.Delete(dir, true);
        }

        [Fact]
        public void SearchNarrowsRadioNumbersByMeasuredQuantity()
        {
            if (Torroza.Models.Program.Current == null) new TestProgram();
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "torroza-search-" + Guid.NewGuid().ToString("N"));
            var model = new Torroza.Database.Local.Model(dir);
            var building = new Node { Name = "5", Type = AddressNodeTypes.Building, Parent = new Node { Name = "Main", Type = AddressNodeTypes.Street } };
            model.AddAddressNode(building);
            model.AddMeasurementPoint(new Point { Name = "WM1", RadioNumber = 30, AddressNode = building });
            model.AddMeasurementPoint(new Point { Name = "WM2", RadioNumber = 10, AddressNode = building, MeasuredValue = MeasuredValue.HotWaterVolume });
            model.AddMeasurementPoint(new Point { Name = "WM3", RadioNumber = 20, AddressNode = building });
            var vm = new Torroza.Controls.SearchPanel.ViewModels.SearchWindowViewModel(model);
            vm.LoadData();

            Assert.Equal(new uint[] { 10, 20, 30 }, vm.RadioNumbers.Select(p => p.RadioNumber));
            Assert.Equal(2, vm.MeasuredQuantities.Count);
            vm.SelectedMeasuredQuantity = MeasuredValue.ColdWaterVolume;
            Assert.Equal(new uint[] { 20, 30 }, vm.RadioNumbers.Select(p => p.RadioNumber));
            vm.SelectedRadioNumber = vm.RadioNumbers.Last();
            Assert.False(vm.HasErrors);
            vm.SelectedMeasuredQuantity = MeasuredValue.HotWaterVolume;
            Assert.Null(vm.SelectedRadioNumber);
            Assert.True(vm.HasErrors);
            Assert.Equal("WM2", Assert.Single(vm.RadioNumbers).Name);
            model.Dispose();
            System.IO.Directory.Delete(dir, true);
        }

        [Fact]
        public void PinEditionTakesFourHexSignsAsTheDevicePin()
        {
            if (Torroza.Models.Program.Current == null) new TestProgram();
            var vm = new Torroza.Controls.DeviceTypePinWindow.ViewModels.PinEditionViewModel(null, new List<Torroza.Database.Local.PinDeviceType>());

            vm.StringPinCode = "12aB";
            Assert.Equal(new byte[] { 0x12, 0xAB }, vm.PinCode);
            Assert.True(string.IsNullOrEmpty(vm.ValidationError));

            vm.StringPinCode = "123";
            Assert.Equal(Torroza.Assets.Languages.LanguageManager.Current.GetString("PinCodeHasToHave4Signs"), vm.ValidationError);
            Assert.Equal(new byte[] { 0x12, 0xAB }, vm.PinCode);
        }
    }
}
