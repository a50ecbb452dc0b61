using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Database.Local;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models
{
    /// <summary>
    /// An editable copy of an existing address node. _addressNode keeps the node it was copied
    /// from, so Save can tell an in-place edit from a rename.
    /// </summary>
    public class AddressNodeNew : IAddressNode
    {
        private readonly IAddressNode _addressNode;

        /// <summary>
        /// Node address name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Parent node.
        /// </summary>
        public IAddressNode Parent { get; set; }

        /// <summary>
        /// Child node.
        /// </summary>
        public ICollection<IAddressNode> Childrens { get; set; }

        /// <summary>
        /// Type of node.
        /// </summary>
        public AddressNodeTypes Type { get; set; }

        /// <summary>
        /// Measurement point to measure addres.
        /// </summary>
        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }

        /// <summary>
        /// Comments about node.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Name of address owner.
        /// </summary>
        public string Owner { get; set; }

        /// <summary>
        /// Routes witch address occur.
        /// </summary>
        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }

        /// <summary>
        /// Latitude coordinate.
        /// </summary>
        public decimal? Latitude { get; set; }

        /// <summary>
        /// Longiude coordinate.
        /// </summary>
        public decimal? Longitude { get; set; }

        /// <summary>
        /// Built this way, _addressNode stays null. Save then throws, and only SaveAsNew can be
        /// used.
        /// </summary>
        public AddressNodeNew()
        {

        }

        public AddressNodeNew(IAddressNode addressNode)
        {
            if (addressNode == null)
            {
                throw new ArgumentNullException("addressNode");
            }

            _addressNode = addressNode;
            Coppy(addressNode, this);
        }

        private static void Coppy(IAddressNode @from, IAddressNode to)
        {
            if (@from == null)
            {
                throw new ArgumentNullException("from");
            }

            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            // Collections and Parent are assigned by reference. The copy shares its Childrens,
            // MeasurementPoints and RouteAddressNode instances with the source.
            to.Name = @from.Name;
            to.Parent = @from.Parent;
            to.Childrens = @from.Childrens;
            to.Type = @from.Type;
            to.MeasurementPoints = @from.MeasurementPoints;
            to.Comment = @from.Comment;
            to.Owner = @from.Owner;
            to.RouteAddressNode = @from.RouteAddressNode;
        }

        /// <summary>
        /// Save as new. Used on copy address node. 
        /// </summary>
        public IAddressNode SaveAsNew(Model database)
        {
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            return database.AddAddressNode(this);
        }

        /// <summary>
        /// Save. 
        /// </summary>
        public IAddressNode Save(Model database)
        {
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            if (_addressNode == null)
            {
                throw new ArgumentException("_addressNode");
            }

            // An unchanged name is saved in place. A rename instead stores a new node, re-points
            // its dependents to it, and then removes the old node.
            if (_addressNode.Name == Name)
            {
                return database.ModifyAddressNode(this);
            }
            else
            {
                // The collections are copied to arrays before any database call. The loops below
                // then run over the contents as they were, even if those calls alter the shared
                // collections. A null collection makes ToArray throw.
                var childrens = Childrens.ToArray();
                var measurementPoints = MeasurementPoints.ToArray();
                var routeAddressNodes = RouteAddressNode.ToArray();

                var result = database.AddAddressNode(this);

                foreach (var addressNode in childrens)
                {
                    if (addressNode != null)
                    {
                        //Change parrent of address node.
                        database.MoveManyAddressNode(addressNode.Parent, result);
                    }
                }

                foreach (var measurementPoint in measurementPoints)
                {
                    // Each meter is copied, pointed at the new node and saved as a modification of
                    // the existing meter.
                    var newMeasurementPoint = new MeasurementPointNew(measurementPoint);
                    newMeasurementPoint.AddressNode = result;
                    database.ModifyMeasurementPoint(newMeasurementPoint);
                }

                foreach (var routeAddressNode in routeAddressNodes)
                {
                    var newRouteAddressNode = new RouteAddressNodeNew(routeAddressNode);
                    newRouteAddressNode.AddressNode = result;
                    database.AddAddressNodeRoute(newRouteAddressNode, true);
                }

                // The old node is removed only after children, meters and route links have all
                // been moved to the new one.
                database.RemoveAddressNode(_addressNode, true);

                // Refreshes this object's properties from the node as stored.
                Coppy(result, this);

                return result;
            }
        }
    }
}
