/*
 * Route entity whose Buildings property returns only the address-node links that point at a
 * building node, as a read-only array snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Assets;
using Torroza.Models.Routes;

namespace Torroza.Database.Local
{
    public class Route : IRoute
    {
        public Route()
        {
            // Starting with an empty set keeps Buildings from failing on a new route with no
            // links.
            AddressNodeRoute = new HashSet<AddressNodeRoute>();
        }

        #region PROPERTIES

        public string Name { get; set; }
        public Guid Id { get; set; }
        public virtual ICollection<AddressNodeRoute> AddressNodeRoute { get; set; }

        public ICollection<IRouteAddressNode> Buildings
        {
            get { return AddressNodeRoute.Where(e => e.AddressNode != null && e.AddressNode.AddressNodeType_Id == (int)AddressNodeTypes.Building).ToArray(); }
            set { throw new NotSupportedException(); }
        }

        #endregion
    }
}
