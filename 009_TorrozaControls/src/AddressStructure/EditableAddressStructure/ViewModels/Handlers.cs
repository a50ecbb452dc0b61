/*
 * Callback signatures for passing a set of address nodes, or a single measurement point, to a
 * handler.
 */
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
    public delegate void AddressNodesModifyHandler(IEnumerable<IAddressNode> addressNodes);

    public delegate void ShowReadingHandler(IMeasurementPoint measurementPoint);
}
