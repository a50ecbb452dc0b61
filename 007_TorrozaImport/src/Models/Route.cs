/*
 * Models a route as a named, ordered set of building links, each a RouteAddressNode.
 */
using System.Collections.Generic;
using System.Linq;
using Torroza.Models.Reads;
using Torroza.Models.Routes;


namespace Torroza.Import.Models
{ 
    public class Route : IRoute
    {
        public int SourceId { get; set; }
        public string Name { get; set; }
        public ICollection<IRouteAddressNode> Buildings { get; set; }

        public Route()
        {
            Buildings = new List<IRouteAddressNode>();
        }

        /// <summary>
        /// Disposes only RouteAddressNode entries, which simply unlink themselves, and then drops
        /// the collection; the address nodes themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            if (Buildings != null)
            {
                Buildings.ToList().ForEach(e => (e as RouteAddressNode)?.Dispose());
                Buildings = null;
            }
        }
    }
}
