/*
 * Link row pairing a nullable parent node id with a child node id, with a navigation reference for
 * each.
 */
namespace Torroza.Database.Local
{
    using System;
    
    public class AddressNodeChildren
    {
        public Nullable<System.Guid> AddressNode_Id { get; set; }
        public System.Guid AddressNode_Child_Id { get; set; }
    
        public virtual AddressNode AddressNode { get; set; }
        public virtual AddressNode AddressNode1 { get; set; }
    }
}
