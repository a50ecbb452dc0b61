/*
 * Turns CSV rows into measurement points placed in an address tree. AddLine validates a row's
 * cells and resolves its device type and model through converters, throwing MigrateWarning on the
 * first problem. For an accepted row it finds or creates the address, building, property and
 * location nodes named in the first four cells. It then builds a point attached to the deepest of
 * those nodes. The _addressNodeGroups set and the Settings.Objects lists carry state between rows,
 * so earlier rows affect node reuse, main-point lookup and duplicate checks in later ones.
 */
using Torroza.Assets.Languages;
using Torroza.Files.Export.Converters;
using Torroza.Import.Classes;
using Torroza.Import.Models;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Torroza.Import.Tasks.CsvTasks
{
    /// <summary>
    /// Zadanie importuje punkty pomiarowe z pliku CSV.
    /// </summary>
    public class MeasurementPointsImportTask : CsvTaskViewModel
    {
        /// <summary>
        /// Kiedy ustawiona na true to zadanie pomija wiersz nagłówka w pliku importu.
        /// </summary>
        public bool CheckHeaderContent;
        /// <summary>
        /// Inicjacja obiektu zadania.
        /// </summary>
        /// <param name="settings">Ustawienia importu.</param>
        /// <param name="checkImportFile">Czy pomijać wiersz nagłówka.</param>
        public MeasurementPointsImportTask(ISettings settings, bool checkImportFile = true)
            : base(settings)
        {
            CheckHeaderContent = checkImportFile;
        }
        /// <summary>
        /// Nazwa zadania.
        /// </summary>
        public override string TaskShortName => nameof(MeasurementPointsImportTask);

        /// <summary>
        /// Maps each accepted device type to the only meter type (cell 6) it may be imported with,
        /// and any type missing from the table is rejected. For example, Flow pairs only with meter
        /// type 1, so a Flow row with meter type 2 is refused.
        /// </summary>
        private readonly Dictionary<AT.Models.Devices.Types, int> _deviceTypeMeasurementSet =
            new Dictionary<AT.Models.Devices.Types, int>
            {
                {AT.Models.Devices.Types.PulseLazker, 0 },
                {AT.Models.Devices.Types.EnergoPulse, 0 },
                {AT.Models.Devices.Types.LaserHplus, 0 },
                {AT.Models.Devices.Types.Aelune, 0 },
                {AT.Models.Devices.Types.Aelunepulse, 0 },
                {AT.Models.Devices.Types.Aelunembus, 0 },
                {AT.Models.Devices.Types.LaserCombo, 0 },
                {AT.Models.Devices.Types.Aelunembus2, 0 },
                {AT.Models.Devices.Types.AelunePulseV2, 0 },
                {AT.Models.Devices.Types.Ekomik, 0 },
                {AT.Models.Devices.Types.AelunePulseV1, 0 },
                {AT.Models.Devices.Types.AelunembusSensoMobil, 0 },
                {AT.Models.Devices.Types.Flow, 1 },
                {AT.Models.Devices.Types.Echo, 1 },
                {AT.Models.Devices.Types.EchoV2, 1 },
                {AT.Models.Devices.Types.LuigiW, 2 },
                {AT.Models.Devices.Types.StarflowK28, 2 },
                {AT.Models.Devices.Types.StarflowK9DN2050, 2 },
                {AT.Models.Devices.Types.StarflowK9DN8065, 2 },
                {AT.Models.Devices.Types.StarFlowK9DN8080, 2 },
                {AT.Models.Devices.Types.StarflowK9DN50100, 2 },
                {AT.Models.Devices.Types.StarflowK9Birstol, 2 },
                {AT.Models.Devices.Types.StarflowK9DN100150, 2 },
                {AT.Models.Devices.Types.StarflowK9DN150200, 2 },
                {AT.Models.Devices.Types.StarflowK9MicroKite, 2 },
                {AT.Models.Devices.Types.WodospadSeriesKite, 2 },
                {AT.Models.Devices.Types.WodospadSeriesLite, 2 },
                {AT.Models.Devices.Types.SensoMobil, 2 },
                {AT.Models.Devices.Types.UniwersalBirstol, 2 },
                {AT.Models.Devices.Types.UniwersalDN50, 2 },
                {AT.Models.Devices.Types.SmartPulseGSM, 2 },
                {(AT.Models.Devices.Types)13, 2 },
                {(AT.Models.Devices.Types)39, 2 },
                {(AT.Models.Devices.Types)40, 2 },
                {(AT.Models.Devices.Types)41, 2 },
                {(AT.Models.Devices.Types)42, 2 },
                {(AT.Models.Devices.Types)109, 2 },
                {AT.Models.Devices.Types.SmartPartner4, 4 },
                {AT.Models.Devices.Types.SmartPartner4Multi, 4 },
                {AT.Models.Devices.Types.SmartPartner3, 4 },
                {AT.Models.Devices.Types.Ultrimis, 2 },
                {AT.Models.Devices.Types.AptNa01, 2 },
                {AT.Models.Devices.Types.Invonich, 0 },
                {AT.Models.Devices.Types.SmartPulseGSMSolar,4 }
            };

        /// <summary>
        /// Zawiera węzły ADD drzewa lokalizacji. Pozwala wyszukać ADD.
        /// </summary>
        private readonly HashSet<IAddressNode> _addressNodeGroups = new HashSet<IAddressNode>();
        /// <summary>
        /// Dodaje linie do przetworzenia.
        /// </summary>
        /// <param name="rowNumber">Numer wiersza.</param>
        /// <param name="c">Wartości kolumn.</param>
        protected override void AddLine(int rowNumber, string[] c)
        {
            // When the flag is set, row 1 is dropped with no checks. The column count that follows
            // counts every CsvFileColumns value except MainMeasurementPointName, so only the main
            // point cell may be missing.
            if (CheckHeaderContent)
            {
                if (rowNumber == 1) return;
            }
            //sprawdzenie liczby kolumn
            if (c.Count() < Enum.GetValues(typeof(CsvFileColumns)).OfType<CsvFileColumns>().Count(e => e != CsvFileColumns.MainMeasurementPointName))
                throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("IncorrectNumberOfColumns"));
            //sprawdzenie czy dodawany wiersz posiada wymagane dane

            if (String.IsNullOrWhiteSpace(c[0]))
                throw new MigrateWarning(rowNumber,LanguageManager.Current.GetString("GroupColumnIsNull"));
            // Together with the check above, cells 0, 1, 5, 6, 7 and 10 must be non-blank, and
            // each has its own warning text.
            if (String.IsNullOrWhiteSpace(c[1]))
                throw new MigrateWarning(rowNumber,LanguageManager.Current.GetString("BuildingColumnIsNull"));

            if (String.IsNullOrWhiteSpace(c[5]))
                throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("RadioNumberColumnIsNull"));
            if (String.IsNullOrWhiteSpace(c[6]))
                throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("MeterTypeColumnIsNull"));
            if (String.IsNullOrWhiteSpace(c[7]))
                throw new MigrateWarning(rowNumber,LanguageManager.Current.GetString("LocationColumnIsNull"));
            if (String.IsNullOrWhiteSpace(c[10]))
                throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("DeviceTypeColumnIsNull"));

            // Owner (cell 4) is optional but capped at 100 characters.
            if (!String.IsNullOrWhiteSpace(c[4]))
            {
                if (c[4].Length > 100)
                    throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("OwnerNameCannotBeLongerThan100"));
            }

            uint radioNumber1;
            //radio
            if (!uint.TryParse(c[5], out radioNumber1))
                throw new MigrateWarning(rowNumber,LanguageManager.Current.GetString("InvalidRadioNumber"));
            //typ miernika
            uint meterType;
            // Meter types 0 to 4 pass here. Type 3 still fails later because no table entry pairs
            // with it.
            if (!uint.TryParse(c[6], out meterType) || meterType > 4)
                throw new MigrateWarning(rowNumber,LanguageManager.Current.GetString("InvalidMeterType"));
            //lokalizacja
            uint locationValue;
            // Location must be 0 to 7, because it is cast straight to LocationTypes when the point
            // is built.
            if (!uint.TryParse(c[7], out locationValue) || locationValue > 7)
                throw new MigrateWarning(rowNumber,LanguageManager.Current.GetString("InvalidLocation"));

            uint param1 = 0;
            // Only meter type 2 reads cell 8, which must be 0 or 1. For other types param1 stays 0
            // and GetMeasuredValue ignores it.
            if (meterType == 2)
            {
                if (String.IsNullOrWhiteSpace(c[8]))
                    throw new MigrateWarning(rowNumber,LanguageManager.Current.GetString("Param1ColumnIsNull"));
                if (!uint.TryParse(c[8], out param1) || param1 > 1)
                    throw new MigrateWarning(rowNumber,LanguageManager.Current.GetString("InvalidParam1"));
            }

            var deviceTypeConverter = new DeviceTypeToStringConverter();

            AT.Models.Devices.Types? deviceType;
            // Any failure here is reported as InvalidDeviceType. That covers a converter
            // exception, no value, or a type and meter type pair that is not in the table.
            try
            {
                deviceType = deviceTypeConverter.ConvertBack(c[10],
                    typeof(int?), null,
                    CultureInfo.CurrentCulture) as AT.Models.Devices.Types?;

                if (!deviceType.HasValue)
                    throw new Exception();

                //Walidacja typu urządzenia z typem miernika
                if (!_deviceTypeMeasurementSet.Any(e => e.Key == deviceType && e.Value == (int)meterType)) throw new Exception();
            }
            catch (Exception)
            {
                throw new MigrateWarning(rowNumber,LanguageManager.Current.GetString("InvalidDeviceType"));
            }


            var deviceModelConverter = new DeviceModelToStringConverter();
            Enum deviceModel;
            try
            {
                // Underscores become hyphens before conversion, and the resolved device type is
                // passed as the converter parameter.
                string deviceModelTxt = c[11].Replace('_', '-');
                deviceModel = deviceModelConverter.ConvertBack(deviceModelTxt, typeof(int?), deviceType, CultureInfo.CurrentCulture) as Enum;
                if (deviceModel == null)
                {
                    throw new Exception();
                }
            }
            catch
            {
                throw new MigrateWarning(rowNumber, LanguageManager.Current.GetString("InvalidDeviceModel"));
            }

            //ADD
            IAddressNode n = _addressNodeGroups.FirstOrDefault(e => e.Name == c[0]);
            // Top-level nodes are looked up only in this task's own set, so a repeated name reuses
            // the node created by an earlier row of this import.
            if (n == null)
            {
                n = new Models.AddressNode
                {
                    Name = c[0],
                    Type = AddressNodeTypes.Address
                };
                _addressNodeGroups.Add(n);
                Settings.Objects.AddressNodes.Add(n);
            }

            // Each level below is looked up among the current parent's children by type and name.
            // If missing, it is created and linked both ways, and it then becomes the parent for
            // the next level. Nodes created here stay in Settings.Objects.AddressNodes even if a
            // later check rejects the row.
            IAddressNode parent = n;
            //BET
            if (!String.IsNullOrWhiteSpace(c[1]))
            {
                n = parent.Childrens.FirstOrDefault(e => e.Type == AddressNodeTypes.Building && e.Name == c[1]);
                if (n == null)
                {
                    n = new Models.AddressNode
                    {
                        Name = c[1],
                        Type = AddressNodeTypes.Building,
                        Parent = parent
                    };
                    Settings.Objects.AddressNodes.Add(n);
                    parent.Childrens.Add(n);
                }
                parent = n;
            }
            //BLD
            if (!String.IsNullOrWhiteSpace(c[2]))
            {
                n = parent.Childrens.FirstOrDefault(e => e.Type == AddressNodeTypes.Property && e.Name == c[2]);
                if (n == null)
                {
                    n = new Models.AddressNode
                    {
                        Name = c[2],
                        Type = AddressNodeTypes.Property,
                        Parent = parent
                    };
                    Settings.Objects.AddressNodes.Add(n);
                    parent.Childrens.Add(n);
                }
                parent = n;
            }
            //LOC
            if (!String.IsNullOrWhiteSpace(c[3]))
            {
                n = parent.Childrens.FirstOrDefault(e => e.Type == AddressNodeTypes.Location && e.Name == c[3]);
                if (n == null)
                {
                    // Owner comes from cell 4 only when the location node is created. A later row
                    // naming an existing location leaves that owner unchanged.
                    n = new Models.AddressNode
                    {
                        Name = c[3],
                        Type = AddressNodeTypes.Location,
                        Parent = parent,
                        Owner = c[4]
                    };
                    Settings.Objects.AddressNodes.Add(n);
                    parent.Childrens.Add(n);
                }
                parent = n;
            }
            //Nazwa punktu pomiarowego
            string measurementPointName = null;
            // With RadioNumber, the name is the parsed number, so "007" becomes "7". With Note, it
            // is cell 9 or, if the setting allows, the raw cell 5 text, which keeps "007". Any
            // other source leaves the name null and the row is rejected.
            if (Settings.MeasurementPointNameSource == MeasurementPointNameSource.RadioNumber)
            {
                if (!string.IsNullOrWhiteSpace(c[5]))
                    measurementPointName = radioNumber1.ToString(CultureInfo.InvariantCulture);
            }
            else if (Settings.MeasurementPointNameSource == MeasurementPointNameSource.Note)
            {
                if (!string.IsNullOrWhiteSpace(c[9]))
                {
                    measurementPointName = c[9];
                }
                else if (Settings.GetMeasurementPointNameFromRadioNumberIfNoteEmpty)
                {
                    measurementPointName = c[5];
                }
            }
            if (String.IsNullOrWhiteSpace(measurementPointName))
            {
                throw new MigrateWarning(rowNumber,LanguageManager.Current.GetString("UnableSetMeasurementPointName"));
            }
            //Nazwa punktu głównego
            string mainMeasurementPointName = null;
            // Cell 12 is optional. The main point is matched by name among points already
            // accepted, so it must come from an earlier row or it stays null.
            if (c.Count() > 12)
            {
                if (!String.IsNullOrWhiteSpace(c[12]))
                {
                    mainMeasurementPointName = c[12];
                }
            }

            // n is the deepest node found or created above: the location when cell 3 is set,
            // otherwise the property or building.
            Import.Models.MeasurementPoint mp = new Models.MeasurementPoint
            {
                AddressNode = n, //ostatni wprowadzony LOC
                Location = (LocationTypes)locationValue, //lokalizacja na podstawie CSv
                Type = deviceType.Value,    //typ urrządzenia pomiarowego na podstawie urządzenia w Systemie CSV
                Model = deviceModel,
                MeasuredValue = GetMeasuredValue(rowNumber, meterType, param1), 
                //parametr wykorzystania liczników: Licznik wody B19: 0 – pomiar chwilowy, 1 – pomiar skumulowany
                MeterNumber = null,
                MainMeter = false,
                Comments = c[9],
                Name = measurementPointName,
                RadioNumber = radioNumber1,
                MainMeasurementPoint = Settings.Objects.MeasurementPoints.FirstOrDefault(e => e.Name == mainMeasurementPointName)
            };
            // Duplicates are matched by radio number together with device type, first in this run
            // and then in the database. The same radio number under a different type is allowed.
            if (Settings.Objects.MeasurementPoints.Any(e => e.RadioNumber == radioNumber1 && e.Type == deviceType.Value))
                throw new MigrateWarning(rowNumber,String.Format(LanguageManager.Current.GetString("DeviceWithRadioNumberExists"),radioNumber1));
            var deviceTypeId = (int)deviceType.Value;
            if (Settings.Database.MeasurementPoint.Any(e => e.RadioNumber == radioNumber1 && e.DeviceType_Id == deviceTypeId))
                throw new MigrateWarning(rowNumber,String.Format(LanguageManager.Current.GetString("DeviceWithRadioNumberExistsInDataBase"),radioNumber1));

            
            // The point is registered globally and under its node only after both duplicate checks
            // pass.
            Settings.Objects.MeasurementPoints.Add(mp);
            parent.MeasurementPoints.Add(mp);          
        }
        
        /// <summary>
        /// Maps meter type to the measured quantity: 0 is electricity, 1 is flow, 2 is volume
        /// (param1 0 instantaneous, 1 cumulative) and 4 is heat. Type 3 would reach the default,
        /// but AddLine already rejects it through the device type table.
        /// </summary>
        private AT.Models.Devices.MeasuredValue GetMeasuredValue(int recordNumber, uint typMiernika, uint param1)
        {
            switch (typMiernika)
            {
                case 0:
                    return AT.Models.Devices.MeasuredValue.Electricity;
                case 1:
                    return AT.Models.Devices.MeasuredValue.Flow;
                case 2:
                    if (param1 == 0)
                        return AT.Models.Devices.MeasuredValue.VolumeInstantaneous;
                    return AT.Models.Devices.MeasuredValue.VolumeCumulative;
                case 4:
                    return AT.Models.Devices.MeasuredValue.Heat;

                default:
                    throw new MigrateWarning(recordNumber,LanguageManager.Current.GetString("InvalidMeterType"));
            }
        }
    }
}
