/*
 * An imported route with the list of its building links, created empty. Dispose disposes each link
 * of type RouteAddressNode, which clears that link's route and node references, and then drops the
 * list.
 */
using Torroza.Models.Routes;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Import.Models
{
    public class Route: IRoute
    {
        #region Non-relationshipes

        public int SourceId { get; set; }

        public string Name { get; set; }

        #endregion

        #region Relationshipes

        public ICollection<IRouteAddressNode> Buildings { get; set; }

        #endregion

        #region Constructors

        public Route()
        {
            Buildings = new List<IRouteAddressNode>();
        }

        #endregion

        public void Dispose()
        {
            if (Buildings != null)
            {
                Buildings.ToList().ForEach(e =>
                {
                    if (e is RouteAddressNode)
                    {
                        (e as RouteAddressNode).Dispose();
                    }
                });
                Buildings = null;
            }
        }
    }
}
