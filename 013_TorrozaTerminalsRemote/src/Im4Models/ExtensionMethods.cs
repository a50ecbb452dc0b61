/*
 * Walks address trees and maps device types to the enums that list their models. Nodes link upward
 * through Parent and downward through Childrens. Each traversal helper recurses over those links
 * and returns a new list, so callers can change the result without touching the tree. None of the
 * recursions tracks visited nodes, so the links must not form a cycle. GetAddressString builds a
 * label from the nearest building and local at or above a node. The device-type helpers resolve a
 * type to its model enum through one switch, and GetDeviceModelEnum then returns that enum's
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AT.Models.Devices;
using AT.Models.Devices.Models;

using Torroza.Terminals.Remote.Im4Models.Entities;
using Torroza.Terminals.Remote.Im4Models.Enums;
using Torroza.Terminals.Remote.Im4Models.Interfaces;

namespace Torroza.Terminals.Remote.Im4Models
{
    using Types = AT.Models.Devices.Types;

    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns the address node of each building first, in Buildings order, and then the
        /// descendants of each building in turn, taken from GetAllChildNodes. A route whose
        /// Buildings is null gives an empty list rather than throwing.
        /// </summary>
        public static IEnumerable<IAddressNode> GetAllAddressNodes(this IRoute route)
        {
            List<IAddressNode> returnCollection = new List<IAddressNode>();
            ICollection<IRouteAddressNode> routeChildrens = route.Buildings;
            if (routeChildrens is null)
            {
                return returnCollection;
            }
            returnCollection.AddRange(routeChildrens.Select(e => e.AddressNode));
            foreach (IRouteAddressNode addressNode in routeChildrens)
            {
                returnCollection.AddRange(GetAllChildNodes(addressNode.AddressNode));
            }

            return returnCollection;
        }

        /// <summary>
        /// Collects ancestors nearest first, ending at the root. For a node C under B under A, the
        /// result is [B, A]. A root node gives an empty list.
        /// </summary>
        public static IEnumerable<IAddressNode> GetAllParents(this IAddressNode addressNode)
        {
            List<IAddressNode> returnCollection = new List<IAddressNode>();
            if (addressNode.Parent == null)
            {
                return returnCollection;
            }

            returnCollection.Add(addressNode.Parent);
            returnCollection.AddRange(GetAllParents(addressNode.Parent));

            return returnCollection;
        }

        /// <summary>
        /// Appends the node itself after its ancestors, so the search runs from the nearest
        /// ancestor up to the root and ends with the node itself. The first Building and the first
        /// Local found are used. For a local named 12 in a building named B1, the result is "B1
        /// 12". With no Local among them, only the building name is returned. If neither the node
        /// nor any ancestor is a Building, the method throws.
        /// </summary>
        public static string GetAddressString(this IAddressNode addressNode)
        {
            List<IAddressNode> parentNodes = GetAllParents(addressNode).ToList();
            parentNodes.Add(addressNode);
            IAddressNode parentBuilding = parentNodes.FirstOrDefault(e => e.Type == AddressNodeTypes.Building);
            IAddressNode parentLocal = parentNodes.FirstOrDefault(e => e.Type == AddressNodeTypes.Local);
            if (parentBuilding == null)
            {
                throw new ApplicationException("No building found");
            }
            if (parentLocal == null)
            {
                return parentBuilding.Name;
            }
            else
            {
                return $"{parentBuilding.Name} {parentLocal.Name}";
            }
        }
        /// <summary>
        /// Lists a node's direct children first, then the descendants of each child in turn. For A
        /// with children B and C, where B has a child D, the result is [B, C, D]. The node itself
        /// is not included, and a null Childrens ends that branch.
        /// </summary>
        public static IEnumerable<IAddressNode> GetAllChildNodes(this IAddressNode addressNode)
        {
            List<IAddressNode> returnCollection = new List<IAddressNode>();
            if (addressNode.Childrens == null)
            {
                return returnCollection;
            }

            returnCollection.AddRange(addressNode.Childrens);
            foreach (IAddressNode childNode in addressNode.Childrens)
            {
                returnCollection.AddRange(GetAllChildNodes(childNode));
            }

            return returnCollection;
        }
        /// <summary>
        /// Uses the same traversal and ordering as the overload above, for the
        /// Torroza.Models.Routes address node interface.
        /// </summary>
        public static IEnumerable<Torroza.Models.Routes.IAddressNode> GetAllChildNodes(this Torroza.Models.Routes.IAddressNode addressNode)
        {
            List<Torroza.Models.Routes.IAddressNode> returnCollection = new List<Torroza.Models.Routes.IAddressNode>();
            if (addressNode.Childrens == null)
            {
                return returnCollection;
            }

            returnCollection.AddRange(addressNode.Childrens);
            foreach (Torroza.Models.Routes.IAddressNode childNode in addressNode.Childrens)
            {
                returnCollection.AddRange(GetAllChildNodes(childNode));
            }

            return returnCollection;
        }

        /// <summary>
        /// Follows Parent links upward until it reaches a node without one. A root node returns
        /// itself.
        /// </summary>
        public static IAddressNode GetRootElement(this IAddressNode addressNode)
        {
            if (addressNode.Parent == null)
            {
                return addressNode;
            }
            else
            {
                return GetRootElement(addressNode.Parent);
            }
        }

        /// <summary>
        /// Switches on the measurement point's Type property, so the switch below decides the
        /// result.
        /// </summary>
        public static Type GetDeviceModelEnumType(this IMeasurementPoint measurementPoint)
        {
            return GetDeviceModelEnumType(measurementPoint.Type);
        }
        /// <summary>
        /// Maps a radio device type to the enum that lists its models. Both Elf21 message variants
        /// share AptElf21. The Na types map to the SolvoDex enums, except Wmbusna1, which maps to
        /// AptWmbusNa1. Any unlisted type throws, so a new device type needs a case here.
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
                    return typeof(AtWmbus162);
                case Types.AtWmbus17:
                    return typeof(AtWmbus17);
                case Types.AtWmbus172:
                    return typeof(AtWmbus172);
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
                    return typeof(AtWmbusMr01);
                case Types.AtWmbusMr01z:
                    return typeof(AtWmbusMr01z);
                case Types.AtWmbusMr02:
                    return typeof(AtWmbusMr02);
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
                    return typeof(AtWmbusMr09z);
                case Types.AtWmbusMr10:
                    return typeof(AtWmbusMr10);
                case Types.Eitn305:
                    return typeof(Eitn305);
                case Types.Eitn3051:
                    return typeof(Eitn3051);
                case Types.Eitn306:
                    return typeof(Eitn306);
                case Types.UnifloGxS:
                    return typeof(UnifloGxS);
                case Types.UnifloGxE:
                    return typeof(UnifloGxE);
                case Types.AtWmbusG01:
                    return typeof(AtWmbusG01);
                case Types.AtWmbus19:
                    return typeof(AtWmbus19);
                case Types.Ultrimis:
                    return typeof(Ultrimis);
                case Types.AptWmbusNa1:
                    return typeof(AptWmbusNa1);
                case Types.CerisWmbus:
                    return typeof(CerisWmbus);
                case Types.InvonicH:
                    return typeof(InvonicH);
                case Types.Invonic2:
                    return typeof(Invonic2);
                case Types.AptElf21Sn:
                    return typeof(AptElf21);
                case Types.AptElf21:
                    return typeof(AptElf21);
                default:
                    throw new ApplicationException("No Type found");
            }
        }

        /// <summary>
        /// Works like the overload below, keyed on the measurement point's Type.
        /// </summary>
        public static Array GetDeviceModelEnum(this IMeasurementPoint measurementPoint)
        {
            return GetDeviceModelEnum(measurementPoint.Type);
        }
        /// <summary>
        /// Gets the enum type from GetDeviceModelEnumType, which already throws for an unlisted
        /// device type. It then requires that result to be a non-null enum before reading its
        /// values. Enum.GetValues returns every declared value of that enum, in an array whose
        /// elements are of the enum type.
        /// </summary>
        public static Array GetDeviceModelEnum(Types deviceType)
        {
            Type modelEnum = GetDeviceModelEnumType(deviceType);
            if (modelEnum == null || !modelEnum.IsEnum)
            {
                throw new ApplicationException("No Model found");
            }
            return Enum.GetValues(modelEnum);
        }
    }
}
