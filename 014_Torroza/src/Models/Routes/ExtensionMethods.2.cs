/*
 * Navigates the address tree reachable from routes and nodes, and maps a device type to the enum
 * of its models. The tree walks recurse through Parent and Childrens, return fresh lists and do no
 * deduplication. They assume the links form a tree, since a cycle would recurse without end.
 * GetAddressString builds on GetAllParents, and GetDeviceModelEnum builds on
 * GetDeviceModelEnumType, which throws for unlisted device types.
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
        /// Collects every node under a route: first the node of each Buildings entry in collection
        /// order, then the descendants of each of those in turn. A null Buildings gives an empty
        /// list, and a node linked twice contributes its subtree twice.
        /// </summary>
        public static IEnumerable<IAddressNode> GetAllAddressNodes(this IRoute route)
        {
            var allAddressNodes = new List<IAddressNode>();
            var routeAddressNodes = route.Buildings;
            if (routeAddressNodes == null)
                return allAddressNodes;

            //add the top nodes
            allAddressNodes.AddRange(routeAddressNodes.Select(e => e.AddressNode));

            //and all sub-nodes
            foreach (var node in routeAddressNodes)
            {
                // Relies on AddressNode being set on every link; a null node would throw inside
                // GetAllChildNodes.
                allAddressNodes.AddRange(node.AddressNode.GetAllChildNodes());
            }

            return allAddressNodes;
        }

        /// <summary>
        /// Returns ancestors nearest first. For a Local node under a Staircase under a Building,
        /// the list is Staircase then Building; a node without a Parent gives an empty list.
        /// </summary>
        public static IEnumerable<IAddressNode> GetAllParents(this IAddressNode addressNode)
        {
            var parents = new List<IAddressNode>();
            if (addressNode.Parent == null)
                return parents;
            
            parents.Add(addressNode.Parent);
            parents.AddRange(addressNode.Parent.GetAllParents());

            return parents;
        }

        /// <summary>
        /// Get the address of an element, including all parents
        /// </summary>
        public static string GetAddressString(this IAddressNode addressNode)
        {
            // Appends the node after its ancestors, so FirstOrDefault prefers the nearest matching
            // ancestor and falls back to the node itself only when no ancestor matches.
            var parents = addressNode.GetAllParents().ToList();
            parents.Add(addressNode);

            var building = parents.FirstOrDefault(e => e.Type == AddressNodeTypes.Building);
            var locative = parents.FirstOrDefault(e => e.Type == AddressNodeTypes.Local);

            // A node with no Building among itself or its ancestors, such as a lone Group, makes
            // the call throw.
            if(building == null)
                throw new Exception("No building found");

            // Example: Local node "5" under Staircase "A" under Building "Main 3" gives "Main 3
            // 5". The staircase is skipped, and when there is no Local node only the building name
            // is returned.
            return locative == null ? building.Name : string.Format("{0} {1}", building.Name, locative.Name);
        }

        /// <summary>
        /// Collects descendants level by level per branch: all direct children first, then each
        /// child's own descendants in turn. For root R with children A (which has child A1) and B,
        /// the result is A, B, A1. A null Childrens ends the recursion with an empty list.
        /// </summary>
        public static IEnumerable<IAddressNode> GetAllChildNodes(this IAddressNode addressNode)
        {
            var childrens = new List<IAddressNode>();
            if (addressNode.Childrens == null)
                return childrens;

            childrens.AddRange(addressNode.Childrens);

            foreach (var cn in addressNode.Childrens)
            {
                childrens.AddRange(cn.GetAllChildNodes());
            }

            return childrens;
        }


        /// <summary>
        /// Returns the lowest node of an address tree
        /// </summary>
        public static IAddressNode GetRootElement(this IAddressNode addressNode)
        {
            // Walks Parent links up to the topmost ancestor, the first node whose Parent is null;
            // this may be the node itself.
            if (addressNode.Parent == null)
                return addressNode;

            return addressNode.Parent.GetRootElement();
        }

        public static Type GetDeviceModelEnumType(this IMeasurementPoint measurementPoint)
        {
            return GetDeviceModelEnumType(measurementPoint.Type);
        }

        /// <summary>
        /// Maps each listed device type to its model type, mostly one of the same name; UnifloGxEth
        /// and UnifloGxSend map to UnifloGxE and UnifloGxS.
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
                    return typeof (AtWmbus08);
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
                case Types.AtWmbus172:
                    return typeof(AtWmbus172);
                case Types.AtWmbus17:
                    return typeof(AtWmbus17);                          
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
                case Types.UnifloGxEth:
                    return typeof(UnifloGxE);
                case Types.UnifloGxSend:
                    return typeof(UnifloGxS);
                case Types.AtWmbusG01:
                    return typeof (AtWmbusG01);
                case Types.AtWmbus19:
                    return typeof(AtWmbus19);
                case Types.Ultrimis:
                    return typeof(Ultrimis);
                case Types.AptWmbusNa1:
                    return typeof (AptWmbusNa1);   
                case Types.CerisWmbus:
                    return typeof(CerisWmbus);
                case Types.InvonicH:
                    return typeof(InvonicH);
             
                // Any device type without a case, including enum members added later, throws here
                // rather than returning null.
                default:
                    throw new Exception("No Type found");
            }
        }

        public static Array GetDeviceModelEnum(this IMeasurementPoint measurementPoint)
        {
            return GetDeviceModelEnum(measurementPoint.Type);
        }

        /// <summary>
        /// Returns every defined value of the model enum through Enum.GetValues. The IsEnum check
        /// throws when the mapped type is not an enum.
        /// </summary>
        public static Array GetDeviceModelEnum(Types deviceType)
        {
            var deviceModelEnumType = GetDeviceModelEnumType(deviceType);
            if (deviceModelEnumType == null || !deviceModelEnumType.IsEnum)
                throw new Exception("No Model found");
            else
                return Enum.GetValues(deviceModelEnumType);
        }
    }
}
