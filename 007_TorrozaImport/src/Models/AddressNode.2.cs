/*
 * An in-memory address tree node that holds its children, its measurement points and its route
 * links for imported data. The constructor starts with empty child and point lists, while
 * RouteAddressNode stays null. Dispose walks the tree recursively, disposing child nodes and
 * measurement points of the concrete import types, then drops both lists.
 */
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Import.Models
{
    public class AddressNode: IAddressNode
    {
        #region Non-relationshipes

        public int SourceId { get; set; }

        public string Name { get; set; }

        public AddressNodeTypes Type { get; set; }

        public string Comment { get; set; }

        public string Owner { get; set; }

        #endregion

        #region Relationshipes

        public IAddressNode Parent { get; set; }

        public ICollection<IAddressNode> Childrens { get; set; }

        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }

        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }

        #endregion

        #region Constructors

        public AddressNode()
        {
            MeasurementPoints = new List<IMeasurementPoint>();
            Childrens = new List<IAddressNode>();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            if (Childrens != null)
            {
                // ToList copies the children first, so disposing them cannot disturb the
                // collection being walked. Children of other IAddressNode types are dropped
                // without being disposed.
                Childrens.ToList().ForEach(e => 
                {
                    if (e is AddressNode)
                    {
                        (e as AddressNode).Dispose();
                    }
                });
                Childrens = null;
            }
            if (MeasurementPoints != null)
            {
                MeasurementPoints.ToList().ForEach(e =>
                {
                    if (e is MeasurementPoint)
                    {
                        (e as MeasurementPoint).Dispose();
                    }
                });
            }
            // Parent and RouteAddressNode are left set.
            MeasurementPoints = null;
        }
        #endregion
    }
}
