/*
 * Database entity for an address node that also serves as an IAddressNode. The constructor gives
 * every relation collection an empty HashSet, so a new node never has null collections. The
 * interface members are read-only views built from the entity's own data: Parent returns
 * AddressNode2, Childrens follows each AddressNodeChildren link to its AddressNode1, and Type
 * casts the stored integer. The collection members return array copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Models.Routes;

namespace Torroza.Database.Local
{
         public class AddressNode : IAddressNode
    {
         public AddressNode()
    {
        this.AddressNode1 = new HashSet<AddressNode>();
        this.AddressNodeChildren = new HashSet<AddressNodeChildren>();
        this.AddressNodeRoute = new HashSet<AddressNodeRoute>();
        this.MeasurementPoint = new HashSet<MeasurementPoint>();
    }
    public virtual ICollection<AddressNode> AddressNode1 { get; set; }
    public virtual AddressNode AddressNode2 { get; set; }
    public virtual ICollection<AddressNodeChildren> AddressNodeChildren { get; set; }
    public virtual AddressNodeChildren AddressNodeChildren1 { get; set; }
    public virtual ICollection<AddressNodeRoute> AddressNodeRoute { get; set; }
    public virtual ICollection<MeasurementPoint> MeasurementPoint { get; set; }

         public int AddressNodeType_Id { get; set; }
         public string Name { get; set; }
         public string Owner { get; set; }
         public string Comment { get; set; }
         public Guid Id { get; set; }
         public Nullable<Guid> AddressNode_Id { get; set; }

         public IAddressNode Parent
         {
             get
             {
                 return AddressNode2;
             }
             set { throw new NotImplementedException(); }
         }

         public ICollection<IAddressNode> Childrens
         {
             // ToArray takes a snapshot, so later changes to the links are not seen in the result.
             // The result is a fixed-size array, so adding to or removing from it throws.
             get { return AddressNodeChildren.Select(e => (IAddressNode) e.AddressNode1).ToArray(); }
             set { throw new NotImplementedException(); }
         }

         public AddressNodeTypes Type
         {
             // Plain cast with no range check, so an id with no matching AddressNodeTypes member
             // comes back as that raw number.
             get { return (AddressNodeTypes)AddressNodeType_Id; }
             set { throw new NotImplementedException(); }
         }

         public ICollection<IMeasurementPoint> MeasurementPoints
         {
             get { return MeasurementPoint.ToArray(); }
             set { throw new NotImplementedException(); }
         }

         public ICollection<IRouteAddressNode> RouteAddressNode
         {
             get { return AddressNodeRoute.ToArray(); }
             set { throw new NotImplementedException(); }
         }
    }
}
