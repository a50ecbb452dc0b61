/*
 * Holds an editable copy of a route-to-address-node link, with the constructor copying Route,
 * AddressNode and OrderNumer from a source link. AddressNodeNew.Save builds one per existing link,
 * replaces AddressNode with the newly added node and passes it to the database.
 */
using System;

using Torroza.Database.Local;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models
{
    public class RouteAddressNodeNew : IRouteAddressNode
    {       
        /// <summary>
        /// With no parameterless constructor, every instance starts from an existing link; a null
        /// source throws ArgumentNullException.
        /// </summary>
        public RouteAddressNodeNew(IRouteAddressNode routeAddressNode)
        {
            if (routeAddressNode == null)
            {
                throw new ArgumentNullException("routeAddressNode");
            }

            Coppy(routeAddressNode, this);
        }

        public IRoute Route
        {
            get;
            set;
        }

        public IAddressNode AddressNode
        {
            get;
            set;
        }

        public int OrderNumer
        {
            get;
            set;
        }

        /// <summary>
        /// Throws ArgumentException when the target is not a RouteAddressNodeNew; the constructor
        /// passes this, so the check holds there.
        /// </summary>
        private static void Coppy(IRouteAddressNode from, IRouteAddressNode to)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            if ((to) is RouteAddressNodeNew)
            {
                (to as RouteAddressNodeNew).Route = from.Route;
                (to as RouteAddressNodeNew).AddressNode = from.AddressNode;
                (to as RouteAddressNodeNew).OrderNumer = from.OrderNumer;
            }
            else 
            {
                throw new ArgumentException("Niepoprawna klasa");
            }
        }
    }
}
