/*
 * Link row joining two address nodes by id; AddressNode.Childrens reads the node in AddressNode1
 * from each row.
 */
using System;
using Torroza.Models.Routes;

namespace Torroza.Database.Local
{
    public class AddressNodeChildren
    {
        public Nullable<Guid> AddressNode_Id { get; set; }
        public Guid AddressNode_Child_Id { get; set; }
    
        public virtual AddressNode AddressNode { get; set; }
        public virtual AddressNode AddressNode1 { get; set; }
    }
}
