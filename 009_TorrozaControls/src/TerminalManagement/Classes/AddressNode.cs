/*
 * Plain property holder implementing IAddressNode that forms a tree through Parent and Childrens;
 * setting one side does not update the other, so callers must link both.
 */
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Controls.TerminalManagement.Classes
{
    class AddressNode : IAddressNode
    {
        public string Name { get; set; }
        public IAddressNode Parent { get; set; }
        public ICollection<IAddressNode> Childrens { get; set; }
        public AddressNodeTypes Type { get; set; }
        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }
        public string Comment { get; set; }
        public string Owner { get; set; }
        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }
    }
}
