using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Autofac;
using Torroza.Assets.Languages;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.TerminalManagement.ViewModels;
using Torroza.Files.Export;
using Torroza.Models.Models.SonarServer;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Files.Export.Classes;
using IContainer = Autofac.IContainer;

namespace Torroza.Controls.TerminalManagement.Classes
{
    /// <summary>
    /// Klasa do esportu unreada.
    /// </summary>
    internal class DeviceMeterNumberUnreadReport
    {
        private readonly bool _hasValidLicence;

        public DeviceMeterNumberUnreadReport()
        {
            using (Autofac.ILifetimeScope subContainer = Models.Program.Container.BeginLifetimeScope())
            {
                ISonarServerService sonarServerService = subContainer.Resolve<ISonarServerService>();

                _hasValidLicence = sonarServerService.MapAccessGranted;
            }

        }

        /// <summary>
        /// Tworzy raport dla podanych tras.
        /// </summary>
        /// <param name="routes">The routes.</param>
        /// <returns></returns>
        public string Create(IEnumerable<RouteViewModel> routes)
        {
            List<string> lines = GetRows(routes);

            string header = GetHeader();

            string body = String.Join(Environment.NewLine, lines);

            return header + Environment.NewLine + body;
        }


        private Address CreateAddress(IAddressNode addressNode)
        {
            if (addressNode == null)
                return null;

            Address address = new Address();

            do
            {

                switch (addressNode.Type)
                {
                    case AddressNodeTypes.Group:

                        address.Group = addressNode;
                        break;

                    case AddressNodeTypes.Building:

                        address.Building = addressNode;
                        break;

                    case AddressNodeTypes.Staircase:

                        address.Staircase = addressNode;
                        break;

                    case AddressNodeTypes.Local:

                        address.Local = addressNode;
                        break;

                }

                addressNode = addressNode.Parent;


            } while (addressNode != null);

            return address;
        }

        private List<string> GetRows(IEnumerable<RouteViewModel> routes )
        {
            List<IMeasurementPoint> unread = new List<IMeasurementPoint>();
            List<string> dataRows = new List<string>();


                foreach (RouteViewModel route in routes)
                {
                    unread.Clear();

                    IEnumerable<IMeasurementPoint> mpFromRoute = 
                        route.Route
                        .GetAllAddressNodes()
                        .SelectMany(e => e.MeasurementPoints)
                        .Where(e => e.Reads.Any()==false);

                if (mpFromRoute.Any())
                {
                    unread.AddRange(mpFromRoute);
                }

                dataRows.AddRange(GetDataRows(unread,route.Name));
                }
            

            return dataRows;
        }


        private List<string> GetDataRows( List<IMeasurementPoint> unread, string forGroup)
        {

                    DeviceTypeToStringConverter deviceTypeConverter = new DeviceTypeToStringConverter();
            DeviceModelToStringConverter deviceModelConverter = new DeviceModelToStringConverter();
            MeasuredValueToMeterTypeConverter meterTypeConverter = new MeasuredValueToMeterTypeConverter();
            MeasuredValueToParam1Converter medium = new MeasuredValueToParam1Converter();



            List<DataInkasentPc3AddressStructure> filteredData = new List<DataInkasentPc3AddressStructure>();

            foreach (IMeasurementPoint mp in unread)
            {
                DataInkasentPc3AddressStructure exportRow 
                    = new DataInkasentPc3AddressStructure();


                exportRow.Group = LanguageManager.String("SaveUnreadAlternative");
                exportRow.Owner = mp.AddressNode != null ? mp.AddressNode.Owner : String.Empty;
                exportRow.RadioNumber = mp.RadioNumber;
                exportRow.MeterType = (int)meterTypeConverter.Convert(mp.MeasuredValue, typeof(int), mp.Type, CultureInfo.CurrentCulture);
                exportRow.Location = (int)mp.Location;

                exportRow.MeaterNumber = mp.MeterNumber;
                exportRow.Note = mp.Comments;

                exportRow.DeviceType = deviceTypeConverter.Convert(mp.Type, typeof(string), null, CultureInfo.CurrentCulture) as string;
                exportRow.DeviceModel = deviceModelConverter.Convert(mp.Model, typeof(string), mp.Type, CultureInfo.CurrentCulture) as string;

                if (exportRow.MeterType == 2)
                {
                    exportRow.MediumKind = (int?)medium.Convert(mp.MeasuredValue, typeof(int), null, CultureInfo.CurrentCulture);
                }

                exportRow.Latitude = mp.Latitude;
                exportRow.Longitude = mp.Longitude;

                if (mp.AddressNode != null)
                {

                    Address a = CreateAddress(mp.AddressNode);

                    exportRow.Building = a?.Building?.Name ?? String.Empty;
                    exportRow.BuildingComment = a?.Building?.Comment ?? String.Empty;

                    exportRow.Staircase = a?.Staircase?.Name ?? String.Empty;
                    exportRow.StaircaseComment = a?.Staircase?.Comment ?? String.Empty;

                    exportRow.Local = a?.Local?.Name ?? String.Empty;
                    exportRow.LocalComment = a?.Local?.Comment ?? String.Empty;

                    exportRow.Route = forGroup;


                    if (exportRow.Group == String.Empty || exportRow.Building == null)
                        continue;

                    filteredData.Add(exportRow);

                }
                else
                {
                    throw new InvalidOperationException(LanguageManager.Current.GetString("NoAddressForMeasurementPoint"));
                }



            }

            return
                filteredData.Select(e => GetLine(e)).ToList();





        }



        private string GetHeader()
        {
          

                if (_hasValidLicence)
                {
                    return LanguageManager.Current.GetString("ExportAddressStructureHeaderGeo");
                }
                else
                {
                    return LanguageManager.Current.GetString("ExportAddressStructureHeaderNew");
                }
        }

        private string GetLine(object obj)
        {
            DataInkasentPc3AddressStructure data = obj as DataInkasentPc3AddressStructure;

            if (data != null)
            {
                if (_hasValidLicence)
                {

                    return
                    $"{data.Group};{data.Building};{data.Staircase};{data.Local};{data.Owner};{data.RadioNumber};{data.MeterType};{data.Location};{data.MediumKind};{data.Note};{data.DeviceType};{data.DeviceModel};{data.MeaterNumber};{data.MeasurementPointName};{data.BuildingComment};{data.StaircaseComment};{data.LocalComment};{data.Route};{data.Latitude};{data.Longitude}";

                }
                else
                {

                    return
                    $"{data.Group};{data.Building};{data.Staircase};{data.Local};{data.Owner};{data.RadioNumber};{data.MeterType};{data.Location};{data.MediumKind};{data.Note};{data.DeviceType};{data.DeviceModel};{data.MeaterNumber};{data.MeasurementPointName};{data.BuildingComment};{data.StaircaseComment};{data.LocalComment};{data.Route}";

                }

               
            }

            throw new InvalidOperationException("InvalidReadObject");

        }
    }
}
