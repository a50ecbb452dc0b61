/*
 * Entity for an address node, with its columns and navigation sets, shown to the rest of the
 * program as IAddressNode through read-only projections. Parent returns the AddressNode2
 * reference. Childrens maps each AddressNodeChildren link row to that row's AddressNode1. Type
 * casts the stored type id to AddressNodeTypes. MeasurementPoints and RouteAddressNode return
 * array copies of their sets. The constructor fills every set with an empty HashSet, so the
 * getters can call ToArray on a new node without null checks.
 */
namespace Torroza.Database.Local
{
    using System;
    using System.Collections.Generic;
    using Torroza.Models.Routes;
    using System.Linq;
    
    public class AddressNode : IAddressNode
    {
        public AddressNode()
        {
            AddressNode1 = new HashSet<AddressNode>();
            this.AddressNodeChildren = new HashSet<AddressNodeChildren>();
            this.AddressNodeRoute = new HashSet<AddressNodeRoute>();
            this.MeasurementPoint = new HashSet<MeasurementPoint>();
        }
    
        public int AddressNodeType_Id { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
        public string Comment { get; set; }
        public System.Guid Id { get; set; }
        public Nullable<System.Guid> AddressNode_Id { get; set; }
        public Nullable<decimal> Latitude { get; set; }
        public Nullable<decimal> Longitude { get; set; }
    
        public virtual ICollection<AddressNode> AddressNode1 { get; set; }
        public virtual AddressNode AddressNode2 { get; set; }
        public virtual ICollection<AddressNodeChildren> AddressNodeChildren { get; set; }
        public virtual AddressNodeChildren AddressNodeChildren1 { get; set; }
        public virtual ICollection<AddressNodeRoute> AddressNodeRoute { get; set; }
        public virtual ICollection<MeasurementPoint> MeasurementPoint { get; set; }

        public IAddressNode Parent
        {
            get => this.AddressNode2;
            set => throw new NotImplementedException();
        }


        public ICollection<IAddressNode> Childrens
        {
            // The first ToArray copies the link set before projecting it, so the result has one
            // entry per link row. The returned array is fixed-size, so callers cannot add children
            // through it.
            get => this.AddressNodeChildren.ToArray().Select(e => e.AddressNode1).ToArray();
            set => throw new NotImplementedException();
        }

        
        public AddressNodeTypes Type
        {
            // The cast does no range check. A stored id with no matching enum member, such as 7,
            // still comes back as (AddressNodeTypes)7.
            get => (AddressNodeTypes)this.AddressNodeType_Id;
            set => throw new NotImplementedException();
        }

        public ICollection<IMeasurementPoint> MeasurementPoints
        {
            // Array covariance lets the MeasurementPoint[] copy be returned as
            // ICollection<IMeasurementPoint>. Later changes to the set do not show up in an array
            // already returned.
            get => this.MeasurementPoint.ToArray();
            set => throw new NotImplementedException();
        }

        public ICollection<IRouteAddressNode> RouteAddressNode
        {
            get => this.AddressNodeRoute.ToArray();
            set => throw new NotImplementedException();
        }
    }
}
