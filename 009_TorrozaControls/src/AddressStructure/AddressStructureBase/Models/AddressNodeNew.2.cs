/*
 * Wraps an address node in an editable copy whose properties start as the source's values, then
 * writes the edits back through the local database Model. SaveAsNew just adds the copy. Save keeps
 * the source reference from the constructor and either modifies the node in place or, when the
 * name changed, recreates it. In that case the new node is added, the children, measurement points
 * and route links are moved onto it, the old node is removed, and the new node's state is copied
 * back into this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Database.Local;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models
{
    public class AddressNodeNew : IAddressNode
    {
        /// <summary>
        /// The node passed to the copy constructor; Save compares names against it and removes it
        /// on a rename. It stays null after the parameterless constructor, so such an instance can
        /// only use SaveAsNew without Save throwing ArgumentException.
        /// </summary>
        private readonly IAddressNode _addressNode;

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
            // Coppy assigns references, so the collections are shared with the source node rather
            // than duplicated.
            Coppy(addressNode, this);
        }

        public String Name
        {
            get;
            set;
        }

        public IAddressNode Parent
        {
            get;
            set;
        }

        public ICollection<IAddressNode> Childrens
        {
            get;
            set;
        }

        public AddressNodeTypes Type
        {
            get;
            set;
        }

        public ICollection<IMeasurementPoint> MeasurementPoints
        {
            get;
            set;
        }

        public String Comment
        {
            get;
            set;
        }

        public String Owner
        {
            get;
            set;
        }

        public ICollection<IRouteAddressNode> RouteAddressNode
        {
            get;
            set;
        }

        public IAddressNode SaveAsNew(Model database)
        {
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            return database.AddAddressNode(this);
        }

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

            // An unchanged name is modified in place; any other name, including a change only in
            // letter case since string equality is ordinal, takes the recreate path below.
            if (_addressNode.Name == this.Name)
            {
                return database.ModifyAddressNode(this);
            }
            else
            {
                // The three collections are taken as arrays before any database call, so the loops
                // below walk a fixed snapshot even if those calls change the live collections this
                // node shares with the source.
                IAddressNode[] childrens = this.Childrens.ToArray();                
                IMeasurementPoint[] measurementPoints = this.MeasurementPoints.ToArray();
                IRouteAddressNode[] routeAddressNodes = this.RouteAddressNode.ToArray();

                AddressNode addNode = database.AddAddressNode(this);                                
                foreach (IAddressNode addressNodeChildren in childrens)
                {
                    if (addressNodeChildren != null)
                    {
                        // Each non-null child passes its own current parent, so this move call
                        // runs once per child.
                        database.MoveManyAddressNode(addressNodeChildren.Parent, addNode);
                    }
                }

                foreach (IMeasurementPoint measurementPoint in measurementPoints)
                {
                    MeasurementPointNew measurementPointNew = new MeasurementPointNew(measurementPoint) { AddressNode = addNode };
                    database.ModifyMeasurementPoint(measurementPointNew);
                }

                foreach (IRouteAddressNode routeAddressNode in routeAddressNodes)
                {
                    database.AddAddressNodeRoute(new RouteAddressNodeNew(routeAddressNode) { AddressNode = addNode }, true);
                }

                // The old node is removed only after its children, points and route links have
                // been attached to the new one.
                database.RemoveAddressNode(this._addressNode, true);

                // Pulls the added node's values back, so this instance now reflects the stored
                // node while _addressNode still refers to the removed one.
                Coppy(addNode, this);

                return addNode;
            }
        }

        private static void Coppy(IAddressNode from, IAddressNode to)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            to.Name = from.Name;
            to.Parent = from.Parent;
            to.Childrens = from.Childrens;
            to.Type = from.Type;
            to.MeasurementPoints = from.MeasurementPoints;
            to.Comment = from.Comment;
            to.Owner = from.Owner;
            to.RouteAddressNode = from.RouteAddressNode;
        }
    }
}
