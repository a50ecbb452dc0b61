/*
 * Walks the address tree formed by Parent and Childrens links. It collects a route's top-level
 * nodes with all their descendants, lists a node's ancestors, finds the root, and builds a display
 * string from the nearest Building and Local nodes. It also maps a device type to the enum that
 * lists that device's models and returns that enum's values. The tree walks are recursive and
 * build a new list on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AT.Models.Devices;
using AT.Models.Devices.Models;

namespace Torroza.Models.Routes
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns the top-level nodes first, then the descendants of each one in route order.
        /// Example: B1 and B2 in Buildings, where B1 has child S1 and S1 has child L1, gives B1,
        /// B2, S1, L1. A null Buildings gives an empty list, and no duplicates are removed.
        /// </summary>
        public static IEnumerable<IAddressNode> GetAllAddressNodes(this IRoute route)
        {
            var list = new List<IAddressNode>();
            var rAddressNodes = route.Buildings;
            if (rAddressNodes == null) return list;
            list.AddRange(rAddressNodes.Select(e => e.AddressNode));
            foreach (var rAddressNode in rAddressNodes)
            {
                // Each entry's AddressNode must be non-null, because GetAllChildNodes reads
                // Childrens on it directly.
                list.AddRange(rAddressNode.AddressNode.GetAllChildNodes());
            }

            return list;
        }

        /// <summary>
        /// Recurses up the Parent links, nearest ancestor first: for L1 under S1 under B1 it
        /// returns S1 then B1, and a root gives an empty list. The chain must end at a null Parent,
        /// because a cycle recurses until the stack overflows.
        /// </summary>
        public static IEnumerable<IAddressNode> GetAllParents(this IAddressNode addressNode)
        {
            var parents = new List<IAddressNode>();
            if (addressNode.Parent == null) return parents;
            parents.Add(addressNode.Parent);
            parents.AddRange(GetAllParents(addressNode.Parent));
            return parents;
        }

        /// <summary>
        /// The node is appended after its ancestors, so FirstOrDefault picks the nearest Building
        /// or Local ancestor and uses the node itself only when no ancestor matches. Example: a
        /// Local named 7 under a Building named B gives "B 7", and a path with no Local gives "B".
        /// </summary>
        public static string GetAddressString(this IAddressNode addressNode)
        {
            var parents = GetAllParents(addressNode).ToList();
            parents.Add(addressNode);
            var building = parents.FirstOrDefault(e => e.Type == AddressNodeTypes.Building);
            var local = parents.FirstOrDefault(e => e.Type == AddressNodeTypes.Local);
            // A path that has no Building throws an exception instead of returning a partial
            // string.
            if (building == null) throw new ApplicationException("No building found");
            if (local == null) return building.Name;
            return building.Name + " " + local.Name;
        }
        
        /// <summary>
        /// Adds all direct children of the node before any grandchildren, then recurses into each
        /// child in turn. Example: A with children B and C, where B has child D, yields B, C, D. A
        /// null Childrens gives an empty list.
        /// </summary>
        public static IEnumerable<IAddressNode> GetAllChildNodes(this IAddressNode addressNode)
        {
            var childs = new List<IAddressNode>();
            if (addressNode.Childrens == null) return childs;
            childs.AddRange(addressNode.Childrens);
            foreach (var node in addressNode.Childrens)
            {
                childs.AddRange(GetAllChildNodes(node));
            }

            return childs;
        }

        /// <summary>
        /// Follows Parent until it reaches null and returns that last node, which is the node
        /// itself when it has no parent.
        /// </summary>
        public static IAddressNode GetRootElement(this IAddressNode addressNode)
        {
            if (addressNode.Parent == null) return addressNode;
            return GetRootElement(addressNode.Parent);
        }

        /// <summary>
        /// The measurement point must also implement IDevice; otherwise the cast throws
        /// InvalidCastException before the lookup runs.
        /// </summary>
        public static Type GetDeviceModelEnumType(this IMeasurementPoint measurementPoint)
        {
            return GetDeviceModelEnumType(((IDevice)measurementPoint).Type);
        }

        /// <summary>
        /// Each supported device type maps to the enum that lists its models. Any type without a
        /// case here throws ApplicationException, so a newly supported device needs a case here
        /// before GetDeviceModelEnum can serve it.
        /// </summary>
        public static Type GetDeviceModelEnumType(Types deviceType)
        {
            switch (deviceType)
            {
                case Types.AtWmbus01:
                    return typeof(AtWmbus01);
                case Types.AtWmbus04:
                    return typeof(AtWmbus04);
                case Types.AtWmbus07:
                    return typeof(AtWmbus07);
                case Types.AtWmbus08:
                    return typeof(AtWmbus08);
                case Types.AtWmbus082:
                    return typeof(AtWmbus082);
                case Types.AtWmbus09:
                    return typeof(AtWmbus09);
                case Types.AtWmbus10:
                    return typeof(AtWmbus10);
                case Types.AtWmbus11:
                    return typeof(AtWmbus11);
                case Types.AtWmbus112:
                    return typeof(AtWmbus112);
                case Types.AtWmbus161:
                    return typeof(AtWmbus161);
                case Types.AtWmbus162:
                    return typeof (AtWmbus162);
                case Types.AtWmbus17:
                    return typeof(AtWmbus17);
                case Types.AtWmbus172:
                    return typeof (AtWmbus172);
                case Types.AtWmbus18Ah:
                    return typeof(AtWmbus18Ah);
                case Types.AtWmbus18Bh:
                    return typeof(AtWmbus18Bh);
                case Types.CalviVo:
                    return typeof(CalviVo);
                case Types.SolvoDexNa2:
                    return typeof(SolvoDexNa2);
                case Types.SolvoDexNa3:
                    return typeof(SolvoDexNa3);
                case Types.SolvoDexNa4:
                    return typeof(SolvoDexNa4);
                case Types.SolvoDexNa5:
                    return typeof(SolvoDexNa5);
                case Types.SolvoDexNa6:
                    return typeof(SolvoDexNa6);
                case Types.AtWmbusMr01:
                    return typeof (AtWmbusMr01);
                case Types.AtWmbusMr01z:
                    return typeof(AtWmbusMr01z);
                case Types.AtWmbusMr02:
                    return typeof (AtWmbusMr02);
                case Types.AtWmbusMr02z:
                    return typeof(AtWmbusMr02z);
                case Types.AtWmbusMr03z:
                    return typeof(AtWmbusMr03z);
                case Types.AtWmbusMr04z:
                    return typeof(AtWmbusMr04z);
                case Types.AtWmbusMr05z:
                    return typeof(AtWmbusMr05z);
                case Types.AtWmbusMr06z:
                    return typeof(AtWmbusMr06z);
                case Types.AtWmbusMr07z:
                    return typeof(AtWmbusMr07z);
                case Types.AtWmbusMr08z:
                    return typeof(AtWmbusMr08z);
                case Types.AtWmbusMr09z:
                    return typeof (AtWmbusMr09z);
                case Types.AtWmbusMr10:
                    return typeof (AtWmbusMr10);
                case Types.Eitn305:
                    return typeof(Eitn305);
                case Types.Eitn3051:
                    return typeof(Eitn3051);
                case Types.Eitn306:
                    return typeof(Eitn306);
                case Types.UnifloGxE:
                    return typeof(UnifloGxE);
                case Types.UnifloGxS:
                    return typeof(UnifloGxS);
                case Types.AtWmbusG01:
                    return typeof(AtWmbusG01);
                case Types.AtWmbus19:
                    return typeof (AtWmbus19);
                case Types.Ultrimis:
                    return typeof (Ultrimis);
                case Types.AptWmbusNa1:
                    return typeof (AptWmbusNa1);
                case Types.CerisWmbus:
                    return typeof (CerisWmbus);
                case Types.InvonicH:
                    return typeof(InvonicH);
                case Types.Invonic2:
                    return typeof(Invonic2);
                case Types.AptElf21:
                    return typeof(AptElf21);
                // AptElf21Sn shares the AptElf21 model enum, so both device types list the same
                // models.
                case Types.AptElf21Sn:
                    return typeof(AptElf21);
                case Types.MiveTro:
                    return typeof(MiveTro);
                case Types.SolvoDex4Na2:
                    return typeof(SolvoDex4Na2);
                default:
                    throw new ApplicationException("No Type found");
            }
        }

        public static Array GetDeviceModelEnum(this IMeasurementPoint measurementPoint)
        {
            return GetDeviceModelEnum(((IDevice)measurementPoint).Type);
        }

        /// <summary>
        /// Declared as an extension on Types, so deviceType.GetDeviceModelEnum() also works. It
        /// throws when the mapped type is not an enum; otherwise it returns that enum's values, for
        /// example the values of AptElf21 for Types.AptElf21Sn.
        /// </summary>
        public static Array GetDeviceModelEnum(this Types deviceType)
        {
            var type = GetDeviceModelEnumType(deviceType);
            if (type == null || !type.IsEnum)
                throw new ApplicationException("No Model found");

            return Enum.GetValues(type);
        }
    }
}
