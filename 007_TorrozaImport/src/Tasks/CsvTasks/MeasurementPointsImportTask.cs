/*
 * Turns each CSV row into a MeasurementPoint and builds the address tree it hangs from: Group,
 * then Building, then optional Staircase and Local nodes. Each row is validated column by column,
 * and any failure throws MigrateWarning for that row. New nodes, routes and points go into the
 * Settings.Objects collections, which are shared across rows, and groups are also cached in
 * _addressNodeGroups for this task instance. Route and address nodes are created before the name
 * and duplicate checks, so they remain in Settings.Objects even when those later checks reject the
 * row.
 */
using AT.Models.Devices;
using Types = AT.Models.Devices.Types;
using Autofac;
using Torroza.Assets.Languages;
using Torroza.Files.Export.Converters;
using Torroza.Import.Classes;
using Torroza.Import.Models;
using Torroza.Models;
using Torroza.Models.Models.SonarServer;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Torroza.Import.Tasks.CsvTasks
{
	public class MeasurementPointsImportTask : CsvTaskViewModel
	{
		/// <summary>
		/// When true, row 1 is treated as a header and skipped.
		/// </summary>
		public bool CheckHeaderContent = true;
		/// <summary>
		/// Read once in the constructor. It decides whether the Latitude and Longitude columns
		/// count toward the required column total.
		/// </summary>
		private bool _hasValidIM2Licence;

		public override string TaskShortName => "MeasurementPointsImportTask";

		private new Classes.Settings Settings => (Classes.Settings)base.Settings;

		/// <summary>
		/// Pairs each device type with the MeterType column values it accepts: the meter type of each value the
		/// device measures (AT.Models' device list).
		/// </summary>
		private readonly List<KeyValuePair<Types, int>> _deviceTypeMeasurementSet = Helper.DeviceTypeMeasuredValue
			.Select(e => new KeyValuePair<Types, int>(e.Key, (int)new MeasuredValueToMeterTypeConverter().Convert(e.Value, typeof(int), null, CultureInfo.InvariantCulture))).ToList();

		/// <summary>
		/// Lets rows with the same group name share one Group node, since groups have no parent to
		/// search.
		/// </summary>
		private readonly HashSet<IAddressNode> _addressNodeGroups = new HashSet<IAddressNode>();

		public MeasurementPointsImportTask(ISettings settings, bool checkImportFile = true)
			: base(settings)
		{
			CheckHeaderContent = checkImportFile;

			// The licence flag comes from ISonarServerService, resolved in a short-lived Autofac
			// scope that is disposed right after the read.
			using (var scope = Torroza.Models.Program.Container.BeginLifetimeScope())
			{
				var service = scope.Resolve<ISonarServerService>();
				_hasValidIM2Licence = service.MapAccessGranted;
			}
		}

		private void ValidNumberOfColumn(int rowNumber, string[] c)
		{
			int count = 0;
			if (Settings.ImportType == ImportTypes.TorrozaPc2Csv)
			{
				// For the Pc2 layout, the minimum counts the CsvFileColumns values up to 11,
				// leaving out Latitude and Longitude without the licence.
				count = Enum.GetValues(typeof(CsvFileColumns)).OfType<CsvFileColumns>().Count(e => (int)e <= 11 && (_hasValidIM2Licence || (e != CsvFileColumns.Latitude && e != CsvFileColumns.Longitude)));
			}
			else if (Settings.ImportType == ImportTypes.TorrozaPc3Csv)
			{
				// For the Pc3 layout, the minimum counts every column except DeviceModel, again
				// dropping Latitude and Longitude without the licence.
				count = Enum.GetValues(typeof(CsvFileColumns)).OfType<CsvFileColumns>().Count(e => (e != CsvFileColumns.DeviceModel) && (_hasValidIM2Licence || (e != CsvFileColumns.Latitude && e != CsvFileColumns.Longitude)));
			}
			// Any other import type leaves count at 0, so no minimum is enforced.
			if (c.Length < count)
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("IncorrectNumberOfColumns"));
			}
		}

		/// <summary>
		/// Maps the numeric meter type to a measured value. For type 2, param1 picks between cold
		/// water (0) and hot water (1).
		/// </summary>
		private MeasuredValue GetMeasuredValue(int recordNumber, uint typMiernika, uint param1)
		{
			switch (typMiernika)
			{
				case 0:
					return MeasuredValue.GasVolume;
				case 1:
					return MeasuredValue.HeatEnergyConsumption;
				case 2:
					if (param1 == 0)
					{
						return MeasuredValue.ColdWaterVolume;
					}
					return MeasuredValue.HotWaterVolume;
				case 4:
					return MeasuredValue.HeatEnergyCosts;
				// Type 3 passes the 0–4 range check in AddLine, so it ends here if it gets this
				// far.
				default:
					throw new MigrateWarning(recordNumber, LanguageManager.Current.GetString("InvalidMeterType"));
			}
		}

		protected override void AddLine(int rowNumber, string[] c)
		{
			if (CheckHeaderContent && rowNumber == 1)
			{
				return;
			}
			ValidNumberOfColumn(rowNumber, c);
			if (string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.Group]))
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("GroupColumnIsNull"));
			}
			if (string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.Building]))
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("BuildingColumnIsNull"));
			}
			if (string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.RadioNumber]))
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("RadioNumberColumnIsNull"));
			}
			if (string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.MeterType]))
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("MeterTypeColumnIsNull"));
			}
			if (string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.Location]))
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("LocationColumnIsNull"));
			}
			if (string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.DeviceType]))
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("DeviceTypeColumnIsNull"));
			}
			// Owner is optional, but when present it may be at most 100 characters.
			if (!string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.Owner]))
			{
				if (c[(int)CsvFileColumns.Owner].Length > 100)
				{
					throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("OwnerNameCannotBeLongerThan100"));
				}
			}

			uint radioNumber;
			if (!uint.TryParse(c[(int)CsvFileColumns.RadioNumber], out radioNumber))
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("InvalidRadioNumber"));
			}

			uint meterType;
			// Meter types above 4 are rejected here. Type 3 is left to GetMeasuredValue.
			if (!uint.TryParse(c[(int)CsvFileColumns.MeterType], out meterType) || meterType > 4u)
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("InvalidMeterType"));
			}

			uint location;
			if (!uint.TryParse(c[(int)CsvFileColumns.Location], out location) || location > 7u)
			{
				// Location must be 0–7; it is cast straight to LocationTypes when the point is
				// built.
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("InvalidLocation"));
			}

			uint param1 = 0;
			// MediumKind is read only for meter type 2 and must be 0 or 1; for other types param1
			// stays 0.
			if (meterType == 2)
			{
				if (string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.MediumKind]))
				{
					throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("Param1ColumnIsNull"));
				}

				if (!uint.TryParse(c[(int)CsvFileColumns.MediumKind], out param1) || param1 > 1u)
				{
					throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("InvalidParam1"));
				}
			}

			//
			// Device type
			//
			var deviceTypeConverter = new DeviceTypeToStringConverter();
			Types? deviceType;
			try
			{
				deviceType = deviceTypeConverter.ConvertBack(c[(int)CsvFileColumns.DeviceType], typeof(int?), null, CultureInfo.CurrentCulture) as Types?;
				if (!deviceType.HasValue) throw new ApplicationException();

				// The device type must also be paired with this meter type in
				// _deviceTypeMeasurementSet. Any failure, including a converter exception, becomes
				// InvalidDeviceType.
				if (!_deviceTypeMeasurementSet.Any(e => e.Key == deviceType && e.Value == meterType)) throw new ApplicationException();
			}
			catch (Exception)
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("InvalidDeviceType"));
			}

			Enum deviceModel = null;
			var deviceModelConverter = new DeviceModelToStringConverter();
			try
			{
				// Underscores become hyphens before conversion, so "A_B" is looked up as "A-B".
				// The parsed device type is passed as the converter parameter.
				var devModel = c[(int)CsvFileColumns.DeviceModel].Replace('_', '-');
				deviceModel = deviceModelConverter.ConvertBack(devModel, typeof(int?), deviceType, CultureInfo.CurrentCulture) as Enum;
				if (deviceModel == null) throw new ApplicationException();
			}
			catch
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("InvalidDeviceModel"));
			}

			string routeName = null;
			IRoute route = null;
			// Column 17 holds an optional route name. Routes are matched by exact name, and one is
			// created and stored the first time the name is seen.
			if (c.Length > 17 && !string.IsNullOrEmpty(c[17]) && !string.IsNullOrWhiteSpace(c[17]))
			{
				routeName = c[17];
				route = Settings.Objects.Routes.FirstOrDefault(e => e.Name == routeName);

				if (route == null)
				{
					route = new Route() { Name = routeName };
					Settings.Objects.Routes.Add(route);
				}
			}

			// Group
			IAddressNode addressNode = _addressNodeGroups.FirstOrDefault(e => e.Name == c[(int)CsvFileColumns.Group]);
			if (addressNode == null)
			{
				addressNode = new AddressNode
				{
					Name = c[(int)CsvFileColumns.Group],
					Type = AddressNodeTypes.Group
				};
				_addressNodeGroups.Add(addressNode);

				Settings.Objects.AddressNodes.Add(addressNode);
			}

			var parent = addressNode;

			// Building
			if (!string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.Building]))
			{
				// Buildings are looked up only among the group's children, so the same building
				// name under two groups gives two nodes. The comment from column 14 is applied
				// only when the node is created.
				addressNode = parent.Childrens.FirstOrDefault(e => e.Type == AddressNodeTypes.Building && e.Name == c[(int)CsvFileColumns.Building]);
				if(addressNode == null)
				{
					var commnet = c.Length > 14 ? c[14] : null;
					addressNode = new AddressNode
					{
						Name = c[(int)CsvFileColumns.Building],
						Comment = commnet,
						Type = AddressNodeTypes.Building,
						Parent = parent
					};
					Settings.Objects.AddressNodes.Add(addressNode);

					parent.Childrens.Add(addressNode);
				}

				// The route is linked to buildings only, once per building. The order number is
				// one more than the highest already on that route: if buildings 1 and 2 exist,
				// this one gets 3. The first building gets 1.
				if (route != null && !Settings.Objects.RouteAddressNodes.Any(e => e.Route.Name == route.Name && e.AddressNode == addressNode))
				{
					var routeAddressNode = Settings.Objects.RouteAddressNodes.Where(e => e.Route.Name == route.Name).OrderBy(e => e.OrderNumer).LastOrDefault();
					int number = routeAddressNode?.OrderNumer + 1 ?? 1;
					Settings.Objects.RouteAddressNodes.Add(new Models.RouteAddressNode { Route = route, AddressNode = addressNode, OrderNumer = number });
				}

				parent = addressNode;
			}

			// Floor
			if (!string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.Staircase]))
			{
				// Optional level: when blank, the point hangs from the building. The comment comes
				// from column 15 and is applied only on creation.
				addressNode = parent.Childrens.FirstOrDefault(e => e.Type == AddressNodeTypes.Staircase && e.Name == c[(int)CsvFileColumns.Staircase]);
				if (addressNode == null)
				{
					var commnet = c.Length > 15 ? c[15] : null;
					addressNode = new AddressNode
					{
						Name = c[(int)CsvFileColumns.Staircase],
						Comment = commnet,
						Type = AddressNodeTypes.Staircase,
						Parent = parent
					};
					Settings.Objects.AddressNodes.Add(addressNode);

					parent.Childrens.Add(addressNode);
				}

				parent = addressNode;
			}

			// Location
			if (!string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.Local]))
			{
				// Optional level with its comment in column 16. Owner is copied only when the
				// Local node is first created, so later rows with another owner do not change it.
				addressNode = parent.Childrens.FirstOrDefault(e => e.Type == AddressNodeTypes.Local && e.Name == c[(int)CsvFileColumns.Local]);
				if (addressNode == null)
				{
					var commnet = c.Length > 16 ? c[16] : null;
					addressNode = new AddressNode
					{
						Name = c[(int)CsvFileColumns.Local],
						Comment = commnet,
						Type = AddressNodeTypes.Local,
						Parent = parent,
						Owner = c[(int)CsvFileColumns.Owner]
					};
					Settings.Objects.AddressNodes.Add(addressNode);

					parent.Childrens.Add(addressNode);
				}

				parent = addressNode;
			}

			//
			// Measurement point
			//
			string name = null;
			decimal? latitude = null;
			decimal? longitude = null;

			decimal parsedLatitude;
			// Latitude and longitude (columns 18 and 19) are parsed in the current culture. Text
			// that cannot be parsed is silently left null.
			if (c.Length > 18 && !string.IsNullOrEmpty(c[18]) && !string.IsNullOrWhiteSpace(c[18]) && decimal.TryParse(c[18], out parsedLatitude))
			{
				latitude = parsedLatitude;
			}

			decimal parsedLongitude;
			if (c.Length > 19 && !string.IsNullOrEmpty(c[19]) && !string.IsNullOrWhiteSpace(c[19]) && decimal.TryParse(c[19], out parsedLongitude))
			{
				longitude = parsedLongitude;
			}

			if (c.Length > 13 && !string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.MeasurementPointName]))
			{
				name = c[(int)CsvFileColumns.MeasurementPointName];
			}
			// Without an explicit name, the configured source supplies one. Under RadioNumber, the
			// parsed number is used, so "00123" becomes "123". Under Note with an empty note, the
			// fallback copies the raw column text "00123".
			if (String.IsNullOrEmpty(name))
			{
				if (Settings.MeasurementPointNameSource == MeasurementPointNameSource.RadioNumber)
				{
					if (c.Length > 5 && !string.IsNullOrWhiteSpace(c[5]))
					{
						name = radioNumber.ToString(CultureInfo.InvariantCulture);
					}
				}
				else if (Settings.MeasurementPointNameSource == MeasurementPointNameSource.Note && !string.IsNullOrWhiteSpace(c[(int)CsvFileColumns.Note]))
				{
					name = c[(int)CsvFileColumns.Note];
				}
				else if (Settings.MeasurementPointNameSource == MeasurementPointNameSource.Note && Settings.GetMeasurementPointNameFromRadioNumberIfNoteEmpty)
				{
					name = c[(int)CsvFileColumns.RadioNumber];
				}
			}
			// A row that still has no name after these steps is rejected.
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("UnableSetMeasurementPointName"));
			}

			var measurementPoint = new MeasurementPoint()
			{
				AddressNode = parent,
				Location = (LocationTypes)(int)location,
				Type = (Types)deviceType,
				Model = deviceModel,
				MeasuredValue = GetMeasuredValue(rowNumber, meterType, param1),
				MeterNumber = null,
				MainMeter = false,
				Comments = c[(int)CsvFileColumns.Note],
				Name = name,
				RadioNumber = radioNumber,
				MainMeasurementPoint = null,
				Latitude = latitude,
				Longitude = longitude
			};
			// Only the Pc3 layout carries a meter number, read from column 12.
			if (Settings.ImportType == ImportTypes.TorrozaPc3Csv)
			{
				measurementPoint.MeterNumber = c[12];
			}

			// Za pomoca radio number i typu urzadzenia sprawdzamy czy takie urzadzenie juz istnieje w imporcie
			if (Settings.Objects.MeasurementPoints.Any(e => e.RadioNumber == radioNumber && e.Type == deviceType))
			{
				throw new MigrateWarning(rowNumber, string.Format(LanguageManager.Current.GetString("DeviceWithRadioNumberExists"), radioNumber));
			}
			// Za pomoca radio number i typu urzadzenia sprawdzamy czy takie urzadzenie juz istnieje w bazie danych
			int deviceTypeId = (int)deviceType;
			if(Settings.Database.MeasurementPoint.Any(e=>e.RadioNumber == radioNumber && e.DeviceType_Id == deviceTypeId))
			{
				throw new MigrateWarning(rowNumber, string.Format(LanguageManager.Current.GetString("DeviceWithRadioNumberExistsInDataBase"), radioNumber));
			}

			// The point is stored both in the flat import list and under its deepest address node.
			Settings.Objects.MeasurementPoints.Add(measurementPoint);

			parent.MeasurementPoints.Add(measurementPoint);
		}
	}
}
