/*
 * Tests view models and query helpers of the controls against in-memory data or a local database:
 * filtering, sorting and paging of rows, route renumbering, the checkable address tree, water
 * balance validation, search narrowing, measurement point editing, collector login rules and PIN
 * input. Tests that need a database make a Model in a fresh temporary folder, then dispose it and
 * delete the folder at the end. Address nodes and points come from the DatabaseTests helpers,
 * which link each one to its parent.
 */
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
        /// <summary>
        /// Filters and sorts name these properties by string, so a descriptor's field must match a
        /// property name here.
        /// </summary>
        public class Row
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public int Volume { get; set; }
            public DateTime MeasuredDate { get; set; }
        }

        /// <summary>
        /// Kept in Id order; the volumes 5, 20, 30, 15, 10 let the filter and sort tests tell rows
        /// apart.
        /// </summary>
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
            // The first argument works as the count of rows skipped, not as a page number: of the
            // sorted matches A2, A3, A4, skipping 1 and taking 2 leaves A3 and A4.
            var page = new PageDescriptor<Row>(1, 2, new List<SortDescriptor> { new SortDescriptor("Volume", "desc") }, filters);

            var result = page.GetQuery(Rows.AsQueryable()).Select(r => r.Id).ToArray();

            // A2 (20), A3 (15), A4 (10) match; the second page of size 2 after the first row holds A3 and A4.
            Assert.Equal(new[] { 4, 5 }, result);
            // The filter-only query ignores sorting and paging, so all three matching rows count.
            Assert.Equal(3, page.GetQueryWithFilterOnly(Rows.AsQueryable()).Count());
        }

        [Fact]
        public void DeletingABuildingFromARouteRenumbersTheOthersWithoutAGap()
        {
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "torroza-route-" + Guid.NewGuid().ToString("N"));
            var model = new Torroza.Database.Local.Model(dir);
            var street = DatabaseTests.NewNode("Main", AddressNodeTypes.Street);
            var route = new Torroza.Import.Models.Route { Name = "R" };
            model.AddRoute(route);
            for (int i = 1; i <= 3; i++)
            {
                var building = DatabaseTests.NewNode(i.ToString(), AddressNodeTypes.Building, street);
                model.AddAddressNode(building);
                // Buildings get order numbers 1, 2 and 3 in the route.
                model.AddAddressNodeRoute(new Torroza.Controls.RoutesManager.ViewModels.RouteAddressNode(route, building, i));
            }
            var vm = new Torroza.Controls.RoutesManager.ViewModels.RouteContentViewModel(route, model);

            // Selects the middle building, named "2".
            vm.SelectedBuilding = vm.BuildingCollection[1];
            vm.DeleteSelectedBuilding();

            Assert.Equal(new[] { "1", "3" }, vm.BuildingCollection.Select(b => b.AddressNode.Name));
            // The building that was third moves up to 2, so the numbers stay consecutive from 1.
            Assert.Equal(new[] { 1, 2 }, vm.BuildingCollection.Select(b => b.OrderNumer));
            model.Dispose();
            System.IO.Directory.Delete(dir, true);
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
            // The DateTime filter's text can't be parsed and Row has no ShowOnlyOneReadPerMeter
            // property, yet the test expects both filters to be dropped rather than to fail. Only
            // Contains "1" applies, matching A1 and B1. With no sort given, the reversed input
            // comes back ordered by Id.
            var page = new PageDescriptor<Row>(0, 10, null, filters);

            Assert.Equal(new[] { 1, 3 }, page.GetQuery(Rows.AsEnumerable().Reverse().AsQueryable()).Select(r => r.Id).ToArray());
        }

        [Fact]
        public void CheckableAddressStructureShowsOptionalNodesOnlyAbovePoints()
        {
            var street = DatabaseTests.NewNode("Main", AddressNodeTypes.Street);
            var b5 = DatabaseTests.NewNode("5", AddressNodeTypes.Building, street);
            var b7 = DatabaseTests.NewNode("7", AddressNodeTypes.Building, street);
            var other = DatabaseTests.NewNode("Side", AddressNodeTypes.Street);
            var p1 = DatabaseTests.NewPoint("WM1", 1, b5);
            var p2 = DatabaseTests.NewPoint("WM2", 2, b5);
            var vm = new CheckableAddressStructureViewModel();

            // Arguments are all points, the checked points, then the nodes. b7 and the Side street
            // have no points under them, so they are left out. That leaves street, b5 and the two
            // points, four nodes in all, with only p2 checked.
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
            TestProgram.Start();
            // A main meter with radio number 9 and no parent node.
            var main = DatabaseTests.NewPoint("Main meter", 9, null);
            main.MainMeter = true;
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "torroza-wb-" + Guid.NewGuid().ToString("N"));
            var model = new Torroza.Database.Local.Model(dir);
            var vm = new WaterBilanceViewModel(main, model);
            // A new balance is already valid, and its default name contains the main meter's name.
            Assert.True(vm.Validate());
            Assert.Contains("Main meter", vm.Name);

            vm.IsLoggedReadTypes = false;
            // The name is still set, so the failure comes from having no read kind selected.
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
            TestProgram.Start();
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "torroza-search-" + Guid.NewGuid().ToString("N"));
            var model = new Torroza.Database.Local.Model(dir);
            var building = DatabaseTests.NewNode("5", AddressNodeTypes.Building, DatabaseTests.NewNode("Main", AddressNodeTypes.Street));
            model.AddAddressNode(building);
            model.AddMeasurementPoint(DatabaseTests.NewPoint("WM1", 30, building));
            model.AddMeasurementPoint(DatabaseTests.NewPoint("WM2", 10, building, MeasuredValue.HotWaterVolume));
            // Radio numbers are added out of order, as 30, 10 and 20, and WM2 alone measures hot
            // water.
            model.AddMeasurementPoint(DatabaseTests.NewPoint("WM3", 20, building));
            var vm = new Torroza.Controls.SearchPanel.ViewModels.SearchWindowViewModel(model);
            vm.LoadData();

            // The list is sorted ascending by radio number, and the two distinct measured
            // quantities are offered.
            Assert.Equal(new uint[] { 10, 20, 30 }, vm.RadioNumbers.Select(p => p.RadioNumber));
            Assert.Equal(2, vm.MeasuredQuantities.Count);
            vm.SelectedMeasuredQuantity = MeasuredValue.ColdWaterVolume;
            Assert.Equal(new uint[] { 20, 30 }, vm.RadioNumbers.Select(p => p.RadioNumber));
            vm.SelectedRadioNumber = vm.RadioNumbers.Last();
            Assert.False(vm.HasErrors);
            vm.SelectedMeasuredQuantity = MeasuredValue.HotWaterVolume;
            // The selected number 30 belongs to a cold water meter, so narrowing to hot water
            // clears the selection and the view model then reports an error.
            Assert.Null(vm.SelectedRadioNumber);
            Assert.True(vm.HasErrors);
            Assert.Equal("WM2", Assert.Single(vm.RadioNumbers).Name);
            // Removing the quantity filter brings back every radio number.
            vm.DeleteSelectedMeasuredQuantity.Execute(null);
            Assert.Equal(new uint[] { 10, 20, 30 }, vm.RadioNumbers.Select(p => p.RadioNumber));
            model.Dispose();
            System.IO.Directory.Delete(dir, true);
        }

        [Fact]
        public void MeasurementPointAcceptedWithMainMeterBoxIsAMainMeter()
        {
            var point = new Torroza.Controls.AddressStructure.AddressStructureBase.Models.MeasurementPointNew
                { MeasuredValue = MeasuredValue.ColdWaterVolume, Type = Types.AtWmbus01, Model = AT.Models.Devices.Models.AtWmbus01.Basic };
            var type = point.GetType().Assembly.GetType("Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels.MeasurementPointEditViewModel", true);
            // Built by reflection from its full type name. The delegate accepts every type and
            // radio number.
            var vm = Activator.CreateInstance(type, point, (Func<Types, uint, bool>)((t, r) => true), true);

            type.GetProperty("RadioNumber").SetValue(vm, (uint?)7);
            type.GetProperty("MainMeter").SetValue(vm, true);

            // Accepting the change returns true and writes the MainMeter choice back to the point.
            Assert.True((bool)type.GetMethod("AcceptChange").Invoke(vm, null));
            Assert.True(point.MainMeter);
        }

        #region Address structure to reads panels

        [Fact]
        public void CheckingAStreetAboveAPartlyCheckedBuildingCountsEveryPoint()
        {
            var street = DatabaseTests.NewNode("Main", AddressNodeTypes.Street);
            var building = DatabaseTests.NewNode("5", AddressNodeTypes.Building, street);
            var p1 = DatabaseTests.NewPoint("WM1", 1, building);
            var p2 = DatabaseTests.NewPoint("WM2", 2, building);
            var vm = new CheckableAddressStructureViewModel();
            vm.SetModels(new IMeasurementPoint[] { p1, p2 }, new IMeasurementPoint[] { p1 }, new IAddressNode[] { street, building });

            ((CheckableAddressNodeViewModel)vm.RootNodes.Single()).IsChecked = true;

            // Only p1 was checked at the start, so the building is partly checked. Checking the
            // street above it checks both points.
            Assert.Equal(2, vm.CheckedMeasurePointsCount);
        }

        [Fact]
        public void ReadsCollectorWithAThreeSignLoginCannotBeSaved()
        {
            var vm = new Torroza.Controls.ReadsCollectorsPanel.ViewModels.ReadsCollectorEditViewModel(null, new Torroza.Terminals.Remote.Models.ReadCollector(Guid.NewGuid()));

            // The description is filled in, so the three-sign login is what keeps saving disabled.
            vm.LoginName = "abc";
            vm.Description = "Collector";

            Assert.False(vm.SaveCommand.CanExecute(null));
        }

        #endregion

        [Fact]
        public void PinEditionTakesFourHexSignsAsTheDevicePin()
        {
            TestProgram.Start();
            var vm = new Torroza.Controls.DeviceTypePinWindow.ViewModels.PinEditionViewModel(null, new List<Torroza.Database.Local.PinDeviceType>());

            // Each two hex signs give one byte, in either letter case, so "12aB" gives 0x12, 0xAB.
            vm.StringPinCode = "12aB";
            Assert.Equal(new byte[] { 0x12, 0xAB }, vm.PinCode);
            Assert.True(string.IsNullOrEmpty(vm.ValidationError));

            vm.StringPinCode = "123";
            Assert.Equal(Torroza.Assets.Languages.LanguageManager.Current.GetString("PinCodeHasToHave4Signs"), vm.ValidationError);
            // The localized four-sign error is shown, and PinCode keeps the last valid value.
            Assert.Equal(new byte[] { 0x12, 0xAB }, vm.PinCode);
        }
    }
}
