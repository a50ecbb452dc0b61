/*
 * In-memory route store for a remote reads-collector topic. The constructor parses the connection
 * parameter as a topic Guid, points the resolved IReadsCollectorsService at that topic and loads
 * its routes. Edits then change only the local Routes collection until OnSaveChanges sends the
 * whole collection back through SaveRoutes. DeleteRoute and ClearReads accept only Models.Route
 * instances already held in Routes.
 */
using Autofac;
using Torroza.Models;
using Torroza.Models.Models.ReadsCollectors;
using Torroza.Models.Routes;
using Torroza.Terminals.Remote.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Torroza.Terminals.Remote
{
    class TerminalDatabase : DatabaseBase
    {
        private Torroza.Models.Models.ReadsCollectors.IReadsCollectorsService _readsCollectorsService;
        private Guid _topicId;

        private System.Collections.Generic.ICollection<IRoute> Routes { get; set; }

        public TerminalDatabase(string parameter)
        {
            Guid topicId;

            if (Guid.TryParse(parameter, out topicId))
            {
                _topicId = topicId;
                using (var scope = Program.Container.BeginLifetimeScope())
                {
                    // The service is kept after its scope ends and is used later for GetRoutes and
                    // SaveRoutes.
                    _readsCollectorsService = scope.Resolve<IReadsCollectorsService>();

                    _readsCollectorsService.SetTopic(topicId);
                }
                Routes = _readsCollectorsService.GetRoutes();
            }
            else
            {
                // A parameter that is not a Guid, for example an empty string, fails here before
                // any service is resolved.
                throw new InvalidDataException("parameter");
            }
        }

        protected override void OnDisposing()
        {
            _readsCollectorsService = null;
            Routes.Clear();
        }

        public override IEnumerable<IRoute> GetRoutes() {return Routes;}

        public override void AddRoute(IRoute routeToAdd)
        {
            if (routeToAdd == null)
                throw new ArgumentNullException("routeToAdd");

            if (routeToAdd.Buildings == null)
                throw new ArgumentException("route.Buildings not set");

            if (!routeToAdd.Buildings.Any())
                throw new ArgumentException("No buildings in route");

            // Wraps the incoming route in a Models.Route, so later DeleteRoute and ClearReads
            // calls must pass this wrapper as returned by GetRoutes, not the original object.
            var route = new Torroza.Terminals.Remote.Models.Route(routeToAdd);
            Routes.Add(route);
        }

        public override void DeleteRoute(IRoute route)
        {
            if (route == null)
                throw new ArgumentNullException("route");

            var realRoute = route as Models.Route;

            if (realRoute == null)
                throw new ArgumentException("Route object shoult be object from Routes collection");
            
            if (!Routes.Contains(realRoute))
                throw new ArgumentException("route is not in Routes collection");

            Routes.Remove(realRoute);
        }

        public override void ClearReads(IRoute route)
        {
            if (route == null)
                throw new ArgumentNullException("route");

            if (!(route is Models.Route))
                throw new ArgumentException("Route object shoult be object from Routes collection");

            if (!Routes.Contains(route))
                throw new ArgumentException("route is not in Routes collection");

            // Collects the measurement points of all address nodes first, then empties each Reads
            // list; the route and its nodes remain.
            var measurementPoints = route.GetAllAddressNodes().SelectMany(e => e.MeasurementPoints).ToList();

            foreach (var measurementPoint in measurementPoints)
            {
                measurementPoint.Reads.Clear();
            }
        }

        protected override void OnSaveChanges()
        {
            // Saves the full Routes collection, including the additions, deletions and cleared
            // reads made since loading.
            _readsCollectorsService.SaveRoutes(Routes);
        }

        protected override void OnRejectChanged() { }
    }
}
