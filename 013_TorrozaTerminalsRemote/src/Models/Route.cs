/*
 * Builds a route model, either by copying another route or by decoding a request. Create reads the
 * request's Data bytes as UTF-8 JSON into an Im4Request and decodes every response payload into
 * device reads. It then passes both to ToModel, which produces the Route. The copy constructor
 * keeps only the name and the ordered buildings, and sets the client name and the export flags to
 * fixed values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Torroza.Models.Routes;
using Torroza.Terminals.Remote.Dto;
using Torroza.Terminals.Remote.Extensions;
using Torroza.Terminals.Remote.Im4Models;

using Newtonsoft.Json;

namespace Torroza.Terminals.Remote.Models
{
    public class Route : IRoute
    {
        public string Name { get; set; }
        public string ClientName { get; set; }
        public bool IsExportByMetis { get; set; }
        public bool IsExportByInkasentMT { get; set; }
        public bool IsExportByInkasentPc3 { get; set; }
        public ICollection<IRouteAddressNode> Buildings { get; set; } = new List<IRouteAddressNode>();


        public Route()
        {

        }
        public Route(IRoute routeToAdd)
        {
            if (routeToAdd is null)
            {
                throw new ArgumentNullException(nameof(routeToAdd));
            }

            Name = routeToAdd.Name;
            ClientName = string.Empty;
            IsExportByMetis = false;
            IsExportByInkasentMT = false;
            IsExportByInkasentPc3 = true;
            Buildings = new System.Collections.ObjectModel.Collection<IRouteAddressNode>();
            int nodePosition = 1;
            int buildingPosition = 1;
            // Sorts the buildings by OrderNumer and numbers them from 1. Three buildings get
            // positions 1, 2 and 3, for both the address node and the building entry. ToArray runs
            // the query once, which fixes that numbering. Because Buildings is then an array, a
            // later Add or Remove on it throws NotSupportedException.
            Buildings = routeToAdd.Buildings.OrderBy(e => e.OrderNumer).Select(e => new RouteAddressNode(this, new AddressNode(this, e.AddressNode, null, nodePosition++), buildingPosition++)).ToArray();
        }


        public static Route Create(RequestDto request)
        {
            // PreserveReferencesHandling.Objects resolves $id and $ref markers in the payload, so
            // an entity referenced from several lists becomes one shared object. The converter is
            // needed because Json.NET cannot create an instance of the GPS coordinate interface by
            // itself.
            Im4Request im40request = JsonConvert.DeserializeObject<Im4Request>(Encoding.UTF8.GetString(request.Data, 0, request.Data.Length), new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                Culture = CultureInfo.InvariantCulture,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                Converters = new List<JsonConverter> { new AbstractConverter<Im4Models.Entities.GpsCoordinate, Im4Models.Interfaces.IGpsCoordinate>() }
            });



            List<DeviceReadDto> devicesToAssign = new List<DeviceReadDto>();
            // If Responses is null or empty, ToModel gets an empty list. Otherwise each payload
            // must be a JSON array of device reads, and the lists are joined in response order.
            if (request.Responses != null && request.Responses.Length > 0)
            {
                for (int i = 0; i < request.Responses.Length; i++)
                {
                    List<DeviceReadDto> responseDevicesToAssaign = JsonConvert.DeserializeObject<List<DeviceReadDto>>(
                        Encoding.UTF8.GetString(request.Responses[i].Data, 0, request.Responses[i].Data.Length),
                        new JsonSerializerSettings()
                        {
                            NullValueHandling = NullValueHandling.Ignore,
                            Culture = CultureInfo.InvariantCulture,
                            PreserveReferencesHandling = PreserveReferencesHandling.Objects
                        });
                    devicesToAssign.AddRange(responseDevicesToAssaign);
                }
            }



            return im40request.ToModel(devicesToAssign);
        }
    }
}
