/*
 * Looks up, creates, changes, moves and removes address nodes, measurement points, routes, route
 * memberships and reads in the entity context. Each public method first turns the interface object
 * it receives into a tracked entity through a Find method, matching on natural keys such as radio
 * number with device type, or name. It then changes that entity. Most methods call SaveChanges
 * themselves and then raise OnCollectionChange with Add, Remove or Reset. The batch removals pass
 * withSave false to the single-item methods, so the removals wait in the shared context and are
 * saved once at the end. A missing target raises ObjectNotFoundException and a missing argument
 * raises ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using System.Linq;

using AT.Models.Devices;

using Torroza.Models;
using Torroza.Models.Reads;
using Torroza.Models.Routes;

using Torroza.Database.Helpers;

namespace Torroza.Database.Local
{
    public partial class Model : Entities
    {
        #region Constructors
        #endregion
        #region Private Methods
        #region Reads

        /// <summary>
        /// Method to find in context AlarmRead object
        /// </summary>
        /// <param name="iAlarmRead">IAlarmRead object to find in context</param>
        /// <param name="read">Read object</param>
        /// <returns>AlarmRead object</returns>
        private AlarmRead FindAlarmRead(Torroza.Models.Reads.IAlarmRead iAlarmRead, Read read)
        {
            // The argument and its Read are both checked before the query runs, so a null input
            // fails here instead of inside the LINQ expression.
            if (iAlarmRead == null) { throw new ArgumentNullException("iAlarmRead"); }
            if (iAlarmRead.Read == null) { throw new ArgumentNullException("iAlarmRead.Read"); }

            // An alarm read is matched by the id of the given read together with the alarm type
            // enum cast to its int id. FirstOrDefault returns null when nothing matches, so
            // callers must handle a missing entry.
            return AlarmRead
                .FirstOrDefault(e => e.Read != null && e.Read.Id == read.Id &&
                    e.AlarmType_Id == (int)iAlarmRead.AlarmType);
        }

        #endregion
        #endregion
        #region Public Methods

        #region AES
        /// <summary>
        /// Sets the AES key on the point found by radio number and device type id, then saves
        /// straight away. It returns false and changes nothing when no point matches. Unlike most
        /// methods here, it raises no collection change event.
        /// </summary>
        public bool FindAndUpdateMeasurementPoint(int deviceTypeId, int radioNumber, byte[] aesKey)
        {
            var measurementPoint = MeasurementPoint
                .FirstOrDefault(e => e.RadioNumber == radioNumber && e.DeviceType_Id == deviceTypeId);

            // A missing point is reported through the return value, not an exception, so the
            // caller decides whether that is an error.
            if (measurementPoint == null) return false;
            
            measurementPoint.AesKey = aesKey;
            
            SaveChanges();

            return true;
        }
        #endregion

        #region Address Nodes

        /// <summary>
        /// Method to find in context MeasurementPoint object
        /// </summary>
        /// <param name="iMeasurementPoint">IMeasurementPoint object</param>
        /// <returns>MeasurementPoint object</returns>
        private MeasurementPoint FindMeasurementPoint(Torroza.Models.Routes.IMeasurementPoint iMeasurementPoint)
        {
            // A tracked MeasurementPoint entity is matched by Id. Any other implementation is
            // matched by radio number plus device type, which is the natural key used throughout
            // this file.
            MeasurementPoint measurementPoint = null;

            // A null argument fails this type test, so it falls through to the else branch and
            // returns null. ModifyMeasurementPoint relies on this when no main measurement point
            // is given.
            if (iMeasurementPoint is MeasurementPoint)
            {
                MeasurementPoint parameter = (MeasurementPoint)iMeasurementPoint;

                measurementPoint = MeasurementPoint
                    .FirstOrDefault(e => e.Id == parameter.Id);
            }
            else
            {
                if (iMeasurementPoint == null) { return null; }

                // The interface's Type enum is cast to int to compare with the stored
                // DeviceType_Id. For example, radio number 1234 with a type whose int value is 3
                // matches the row with RadioNumber 1234 and DeviceType_Id 3.
                measurementPoint = MeasurementPoint.
                    FirstOrDefault(
                        e => e.RadioNumber == iMeasurementPoint.RadioNumber &&
                        e.DeviceType_Id == (int)iMeasurementPoint.Type);
            }

            return measurementPoint;
        }

        /// <summary>
        /// Method to move many addresses nodes to another addresses node
        /// </summary>
        /// <param name="oldParentAddressNode">IParentAddressNode object to look for in context as old parent node</param>
        /// <param name="newParentAddressNode">IParentAddressNode object to look for in context as new parent node</param>
        public void MoveManyAddressNode(IAddressNode oldParentAddressNode, IAddressNode newParentAddressNode)
        {
            if (oldParentAddressNode == null) { throw new ArgumentNullException("oldParentAddressNode"); }
            if (newParentAddressNode == null) { throw new ArgumentNullException("newParentAddressNode"); }

            // The new parent is looked up before the old one is checked. If it is not found the
            // call fails and nothing is changed.
            AddressNode newParentNode = FindAddressNode(newParentAddressNode);
            // An unknown new parent throws before anything is touched, so the context is left
            // unchanged.
            if (newParentNode == null)
            {
                throw new ObjectNotFoundException(String.Format(
                    "IAddressNode object (name: {0} type: {1}) not found in context", newParentAddressNode.Name, newParentAddressNode.Type));
            }
            // The old parent is resolved only after the new one, so if both are missing the error
            // names the new parent.
            AddressNode parentNode = FindAddressNode(oldParentAddressNode);
            if (parentNode != null)
            {
                // This selects every node whose AddressNode2 is the old parent, meaning its direct
                // children. ToList runs the query before the loop changes the same relation.
                AddressNode.Where(e => e.AddressNode2.Id == parentNode.Id).ToList().ForEach(elem =>
                {
                    // Parentage is stored in two places: the AddressNode2 navigation and a row in
                    // AddressNodeChildren. Each child's old link rows are deleted first, and one
                    // new row is added after, so the two stay consistent.
                    AddressNodeChildren.Where(e => e.AddressNode_Child_Id == elem.Id).ToList().ForEach(e =>
                    {
                        AddressNodeChildren.Remove(e);
                    });

                    elem.AddressNode2 = newParentNode;
                    AddressNodeChildren.Add(new AddressNodeChildren 
                        { 
                            AddressNode = newParentNode, 
                            AddressNode1 = elem
                        });
                });

                // One SaveChanges writes every child move together. Reset is raised because a
                // whole set of nodes changed at once.
                SaveChanges();
                OnCollectionChange(AddressNode, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            else
            {
                throw new ObjectNotFoundException(String.Format(
                    "IAddressNode object (name: {0} type: {1}) not found in context", oldParentAddressNode.Name, oldParentAddressNode.Type));
            }
        }

        /// <summary>
        /// Method to move AddresNode object to another AddressNode object
        /// </summary>
        /// <param name="iAddressNode">IAddressNode object</param>
        /// <param name="iNewParentAddressNode">IParentAddressNode object</param>
        /// <returns>AddressNode object</returns>
        public AddressNode MoveAddressNode(IAddressNode iAddressNode, IAddressNode iNewParentAddressNode)
        {
            // Only the node being moved is required. A null or unknown new parent leaves
            // newParentAddressnode null.
            if (iAddressNode == null) { throw new ArgumentNullException("iAddressNode"); }

            // When the parent resolves to null, the node gets a null AddressNode2 and a link row
            // whose parent side is null.
            AddressNode newParentAddressnode = iNewParentAddressNode != null ? FindAddressNode(iNewParentAddressNode) : null;

            AddressNode addressNode = FindAddressNode(iAddressNode);
            if (addressNode != null)
            {
                // Every existing link row for this child is deleted, not just one. After the move,
                // exactly one row is left for it: the one added below.
                AddressNodeChildren.Where(e => e.AddressNode_Child_Id == addressNode.Id).ToList().ForEach(e =>
                {
                    AddressNodeChildren.Remove(e);
                });

                addressNode.AddressNode2 = newParentAddressnode;
                AddressNodeChildren.Add(new AddressNodeChildren 
                    { 
                        AddressNode = newParentAddressnode, 
                        AddressNode1 = addressNode 
                    });

                // The move is saved at once, and listeners get a Reset because the tree shape
                // changed, not just one item.
                SaveChanges();
                OnCollectionChange(AddressNode, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            else
            {
                throw new ObjectNotFoundException(String.Format(
                    "IAddressNode object (name: {0} type: {1}) not found in context", iAddressNode.Name, iAddressNode.Type));
            }

            return addressNode;
        }

        /// <summary>
        /// Method to remove many IAddressNode objects in the context
        /// </summary>
        /// <param name="iAddressNodes">IAddressNode objects list to remove</param>
        public void RemoveAddressNodes(List<IAddressNode> iAddressNodes)
        {
            // Only a null list is rejected. An empty list still calls SaveChanges and raises a
            // Remove event with no items.
            if (iAddressNodes == null) { throw new ArgumentNullException("iAddressNodes"); }

            // Nodes are removed in descending order of their Type value, so those with higher Type
            // values are removed first within the batch.
            foreach (IAddressNode parent in iAddressNodes.OrderByDescending(e => e.Type))
            {
                // withSave false makes RemoveAddressNode only stage the removal. If a later node
                // is not found, the exception stops the loop and the earlier removals stay pending
                // in the context without being saved.
                RemoveAddressNode(parent, false);

                // The progress counter goes up once for each node removed, and ProgressEvent
                // reports it, so a long batch can show progress before the final save.
                ProgressObject.AddressNodeCompleted++;
                ProgressEvent();
            }

            // One save and one Remove event cover the whole batch. The event carries the original
            // interface objects, not the deleted entities.
            SaveChanges();
            OnCollectionChange(AddressNode, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, iAddressNodes));
        }

        /// <summary>
        /// Method to remove IAddressNode object in context
        /// </summary>
        /// <param name="iAddressNode">IAddressNode object</param>
        /// <returns>AddressNode object</returns>
        public AddressNode RemoveAddressNode(IAddressNode iAddressNode, bool withSave = true)
        {
            if (iAddressNode == null) { throw new ArgumentNullException("iAddressNode"); }

            // The node's link rows as a child are deleted before the node itself. Only rows where
            // it is the child are cleared here.
            AddressNode addressNode = FindAddressNode(iAddressNode);
            if (addressNode != null)
            {
                AddressNodeChildren.Where(e => e.AddressNode_Child_Id == addressNode.Id).ToList().ForEach(e =>
                {
                    AddressNodeChildren.Remove(e);
                });

                AddressNode.Remove(addressNode);
                // With withSave false, nothing is saved and no event is raised. The caller must
                // save and notify, as RemoveAddressNodes does.
                if (withSave)
                {
                    SaveChanges();
                    OnCollectionChange(AddressNode, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<IAddressNode> { iAddressNode }));
                }
            }
            else
            {
                throw new ObjectNotFoundException(String.Format(
                    "IAddressNode object (type: {0} name: {1}) not found in context", iAddressNode.Type, iAddressNode.Name));
            }

            return addressNode;
        }

        #endregion
        #region Measurement Points

        /// <summary>
        /// Method to add new MeasurementPoint object in the context
        /// </summary>
        /// <param name="iMeasurementPoint">IMeasurementPoint object</param>
        /// <returns>New MeasurementPoint object</returns>
        public MeasurementPoint AddMeasurementPoint(Torroza.Models.Routes.IMeasurementPoint iMeasurementPoint)
        {
            // If a point with the same key already exists, it is returned unchanged and no event
            // is raised, so repeated calls do not create duplicates.
            if (iMeasurementPoint == null) { throw new ArgumentNullException("iMeasurementPoint"); }

            MeasurementPoint measurementPoint = FindMeasurementPoint(iMeasurementPoint);

            if (measurementPoint == null)
            {
                // The point's address node must already exist in the context. It is looked up, not
                // created.
                AddressNode addressNode = FindAddressNode(iMeasurementPoint.AddressNode);
                if (addressNode == null)
                {
                    throw new ObjectNotFoundException(String.Format(
                        "IAddressNode object (name: {0} type: {1}) not found in context", iMeasurementPoint.AddressNode.Name, iMeasurementPoint.AddressNode.Type));
                }

                // The pair of device type and measured value must appear in
                // DeviceTypeMeasuredValue. For example, a type listed only with a single measured
                // value is refused for any other measured value. The refusal is an
                // ObjectNotFoundException.
                if (!AT.Models.Devices.Helper.DeviceTypeMeasuredValue.Any(e => e.Key == iMeasurementPoint.Type && e.Value == iMeasurementPoint.MeasuredValue))
                {
                    throw new ObjectNotFoundException(String.Format(
                        "Incorect measured value for measurement point (radio number: {0} device type: {1} measured value: {2})",
                        iMeasurementPoint.RadioNumber, iMeasurementPoint.Type, iMeasurementPoint.MeasuredValue));
                }

                // The model id comes from the helper using both type and model. It is computed
                // only after validation, so a refused point never reaches it.
                byte deviceModelId = AT.Models.Devices.Helper.GetTypeModel(iMeasurementPoint.Type, iMeasurementPoint.Model);

                // Enums and the radio number are cast to the int columns, and a new Guid becomes
                // the primary key. The address node is linked by id, not by navigation.
                measurementPoint = new MeasurementPoint
                {
                    Id = Guid.NewGuid(),
                    MeterNumber = iMeasurementPoint.MeterNumber,
                    AddressNode_Id = addressNode.Id,
                    DeviceType_Id = (int)iMeasurementPoint.Type,
                    DeviceModel_Id = deviceModelId,
                    RadioNumber = (int)iMeasurementPoint.RadioNumber,
                    Location_Id = (int)iMeasurementPoint.Location,
                    MeasuredValue_Id = (int)iMeasurementPoint.MeasuredValue,
                    Name = iMeasurementPoint.Name,
                    MainMeter = iMeasurementPoint.MainMeter,
                    Comment = iMeasurementPoint.Comments,
                    AesKey = iMeasurementPoint.AesKey
                };

                MeasurementPoint.Add(measurementPoint);
                SaveChanges();
                // The Add event carries the interface object given by the caller, not the new
                // entity.
                OnCollectionChange(MeasurementPoint, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<IMeasurementPoint>() { iMeasurementPoint }));
            }

            return measurementPoint;
        }

        /// <summary>
        /// Method to modify MeasurementPoint object in the context
        /// </summary>
        /// <param name="iMeasurementPoint">IMeasurementPoint object</param>
        /// <param name="iMainMeasurementPoint">IMeasurementPoint object to set instead main measurement point</param>
        /// <returns>Modified MeasurementPoint object</returns>
        public MeasurementPoint ModifyMeasurementPoint(IMeasurementPoint iMeasurementPoint, Types? newDeviceType = null, int? newRadionumber = null, 
            IMeasurementPoint iMainMeasurementPoint = null, bool externalSave = false)
        {
            if (iMeasurementPoint == null) { throw new ArgumentNullException("iMeasurementPoint"); }

            // The model id is derived before the point is looked up, so it uses the incoming Type.
            // It does not use newDeviceType.
            byte deviceModelId = AT.Models.Devices.Helper.GetTypeModel(iMeasurementPoint.Type, iMeasurementPoint.Model);

            // A null iMainMeasurementPoint gives null here. In that case the existing main-point
            // link is kept, not cleared.
            MeasurementPoint mainMeasurementPoint = FindMeasurementPoint(iMainMeasurementPoint);

            // When the argument is not a tracked entity, the lookup uses its current radio number
            // and type. newDeviceType and newRadionumber then let the caller change those key
            // values after the point is found.
            MeasurementPoint measurementPoint = FindMeasurementPoint(iMeasurementPoint);
            if (measurementPoint != null)
            {
                measurementPoint.MeterNumber = iMeasurementPoint.MeterNumber;
                // The point's address node is replaced by whatever AddAddressNode returns for the
                // incoming address node.
                measurementPoint.AddressNode = AddAddressNode(iMeasurementPoint.AddressNode);

                if (newDeviceType.HasValue) { measurementPoint.DeviceType_Id = (int)newDeviceType.Value; }
                if (newRadionumber.HasValue) { measurementPoint.RadioNumber = newRadionumber.Value; }

                measurementPoint.DeviceModel_Id = deviceModelId;
                measurementPoint.Location_Id = (int)iMeasurementPoint.Location;
                measurementPoint.MeasuredValue_Id = (int)iMeasurementPoint.MeasuredValue;
                measurementPoint.Name = iMeasurementPoint.Name;
                measurementPoint.MainMeter = iMeasurementPoint.MainMeter;
                measurementPoint.Comment = iMeasurementPoint.Comments;
                measurementPoint.AesKey = iMeasurementPoint.AesKey;

                // Only a resolved main point sets MeasurementPoint_Id. A main point that is
                // missing or not found leaves the field as it was.
                if (mainMeasurementPoint != null)
                {
                    measurementPoint.MeasurementPoint_Id = mainMeasurementPoint.Id;
                }

                // externalSave true leaves saving to the caller, for example when several changes
                // are saved together. The Reset event below is still raised even though nothing
                // has been saved yet.
                if (!externalSave)
                {
                    SaveChanges();
                }

                OnCollectionChange(MeasurementPoint, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            else
            {
                throw new ObjectNotFoundException(String.Format(
                    "IMeasurement object (device type: {0} radio number: {1}) not found in context",
                    iMeasurementPoint.Type, iMeasurementPoint.RadioNumber));
            }

            return measurementPoint;
        }

        public bool ModifyManyMeasurementPoints(
            IEnumerable<PartialMeasurementPointData> iMeasurementPoints)
        {
            // Enumerable.Join is the in-memory LINQ join, so the whole MeasurementPoint set is
            // enumerated and paired with the input by radio number alone. Every stored point
            // sharing a radio number gets the new meter number, whatever its device type.
            Enumerable.Join(
                iMeasurementPoints,
                this.MeasurementPoint,
                paramPoint => paramPoint.RadioNumber,
                basePoint => basePoint.RadioNumber,
                (paramPoint, basepoint) => new { basepoint, paramPoint.MeterNumber })
                    .ToList().ForEach(elem =>
                    {
                        // Only the meter number is copied. If two input entries have the same
                        // radio number, both pairs are applied and the one enumerated last decides
                        // the value.
                        elem.basepoint.MeterNumber = elem.MeterNumber;
                    });

            SaveChanges();
            OnCollectionChange(this.MeasurementPoint, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            // The method returns true whenever it completes. A failure appears only as an
            // exception from the join or from SaveChanges.
            return true;
        }

        /// <summary>
        /// Assign main measurement point to a list of measurement points
        /// </summary>
        /// <param name="iMeasurementPoints">List of IMeasurementPoint objects</param>
        /// <param name="iMainMeasurementPoint">IMeasurementPoint object</param>
        public void AssignMainMeasurementPoint(IEnumerable<IMeasurementPoint> iMeasurementPoints, IMeasurementPoint iMainMeasurementPoint)
        {
            // A null or empty list, or a null main point, skips all changes. A Reset event is
            // still raised below in every case.
            if (iMeasurementPoints != null && iMeasurementPoints.Any() && iMainMeasurementPoint != null)
            {
                MeasurementPoint mainMeasurementPoint = FindMeasurementPoint(iMainMeasurementPoint);

                // This is also an in-memory join, here matching the input points to stored points
                // by Name. Every stored point whose name equals an input name is linked to the
                // main point.
                Enumerable.Join(
                    iMeasurementPoints,
                    this.MeasurementPoint,
                    paramPoint => paramPoint.Name,
                    basePoint => basePoint.Name,
                    (paramPoint, basepoint) => basepoint)
                        .ToList().ForEach(elem =>
                        {
                            elem.MeasurementPoint_Id = mainMeasurementPoint.Id;
                        });
                // The main point's MainMeter flag is set to whether its MeasurementPoint1
                // collection has any entry. This happens after the links above are assigned and
                // before they are saved.
                mainMeasurementPoint.MainMeter = mainMeasurementPoint.MeasurementPoint1.Any();

                SaveChanges();
            }

            OnCollectionChange(MeasurementPoint, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Method to modify AES key in MeasurementPoint objects in the context
        /// </summary>
        /// <param name="iMeasurementPoints">List of IMeasurementPoint objects to assign new AES Key</param>
        public void ModifyAesInMeasurementPoints(IMeasurementPoint[] iMeasurementPoints)
        {
            // An empty array is refused with the same ArgumentNullException as null.
            if (iMeasurementPoints == null || !iMeasurementPoints.Any()) { throw new ArgumentNullException("iMeasurementPoints"); }

            foreach (IMeasurementPoint iMeasurementPoint in iMeasurementPoints)
            {
                // Keys are assigned one point at a time. The first point that is not found throws,
                // and any keys already assigned stay pending in the context without being saved.
                MeasurementPoint measurementPoint = FindMeasurementPoint(iMeasurementPoint);
                if (measurementPoint != null)
                {
                    measurementPoint.AesKey = iMeasurementPoint.AesKey;
                }
                else
                {
                    throw new ObjectNotFoundException(String.Format(
                        "IMeasurement object (device type: {0} radio number: {1}) not found in context",
                        iMeasurementPoint.Type, iMeasurementPoint.RadioNumber));
                }
            }

            // One save and one Reset event cover every updated key.
            SaveChanges();
            OnCollectionChange(MeasurementPoint, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Method to remove many IMeasurementPoint objects the context
        /// </summary>
        /// <param name="iMeasurementPoints">IMeasurementPoint objects</param>
        public void RemoveMeasurementPoints(List<IMeasurementPoint> iMeasurementPoints)
        {
            // Only a null list is rejected. An empty list still saves and raises an empty Remove
            // event.
            if (iMeasurementPoints == null) { throw new ArgumentNullException("iMeasurementPoints"); }

            foreach (IMeasurementPoint parameter in iMeasurementPoints)
            {
                // withSave false only stages each removal, so the whole batch is saved by the
                // single SaveChanges after the loop.
                RemoveMeasurementPoint(parameter, false);

                // The counter goes up once for each removed point, matching the address node batch
                // above.
                ProgressObject.MeasurementPointCompleted++;
                ProgressEvent();
            }

            SaveChanges();
            OnCollectionChange(MeasurementPoint, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, iMeasurementPoints));
        }

        /// <summary>
        /// Method to remove MeasurementPoint object in context
        /// </summary>
        /// <param name="iMeasurementPoint">IMeasurementPoint object</param>
        /// <returns>MeasurementPoint object</returns>
        public MeasurementPoint RemoveMeasurementPoint(IMeasurementPoint iMeasurementPoint, bool withSave = true)
        {
            if (iMeasurementPoint == null) { throw new ArgumentNullException("iMeasurementPoint"); }

            MeasurementPoint measurementPoint = FindMeasurementPoint(iMeasurementPoint);
            if (measurementPoint != null)
            {
                // Only the point itself is removed here. Unlike RemoveAddressNode, no related rows
                // are cleared first.
                this.MeasurementPoint.Remove(measurementPoint);

                if (withSave)
                {
                    this.SaveChanges();
                    OnCollectionChange(MeasurementPoint, new NotifyCollectionChangedEventArgs(
                        NotifyCollectionChangedAction.Remove, new List<IMeasurementPoint>() { iMeasurementPoint }));
                }
            }
            else
            {
                throw new ObjectNotFoundException(String.Format(
                    "IMeasurement object (device type: {0} radio number: {1}) not found in context",
                    iMeasurementPoint.Type, iMeasurementPoint.RadioNumber));
            }

            return measurementPoint;
        }

        #endregion
        #region Routes

        #region AddressNodeRoute
        /// <summary>
        /// Method to find in context AddressNodeRoute object
        /// </summary>
        /// <param name="iRouteAddresNode">IAddressNodeRoute object</param>
        /// <returns>AddressNodeRoute object</returns>
        public AddressNodeRoute FindAddressNodeRoute(IRouteAddressNode iRouteAddresNode)
        {
            // Both the address node and the route must resolve before the membership table is
            // queried. If either is missing, the result is null.
            AddressNode addressNode = FindAddressNode(iRouteAddresNode.AddressNode);
            Route route = FindRoute(iRouteAddresNode.Route);

            if (addressNode != null && route != null)
            {
                // A membership matches on order number plus address node name and route name. The
                // same node and route at a different order number is therefore a separate entry.
                return AddressNodeRoute
                    .FirstOrDefault(
                    e => e.OrderNumber == iRouteAddresNode.OrderNumer && e.AddressNode.Name == iRouteAddresNode.AddressNode.Name &&
                          e.AddressNode.Name == iRouteAddresNode.AddressNode.Name && e.Route.Name == iRouteAddresNode.Route.Name);
            }

            return null;
        }

        /// <summary>
        /// Method to add new AddressNodeRoute object
        /// </summary>
        /// <param name="iRouteAddressNode">IAddressNodeRoute object</param>
        /// <returns>New AddressNodeRoute object</returns>
        public AddressNodeRoute AddAddressNodeRoute(IRouteAddressNode iRouteAddressNode, bool raiseCollectionChange = true)
        {
            // If a matching membership already exists, it is returned and no new row or event is
            // created.
            if (iRouteAddressNode == null) { throw new ArgumentNullException("iRouteAddressNode"); }

            AddressNodeRoute addresNodeRoute = FindAddressNodeRoute(iRouteAddressNode);

            if (addresNodeRoute == null)
            {
                AddressNode addressNode = FindAddressNode(iRouteAddressNode.AddressNode);
                Route route = FindRoute(iRouteAddressNode.Route);

                // The node is checked before the route, so if both are missing the error names the
                // node.
                if (addressNode == null)
                {
                    throw new ObjectNotFoundException(String.Format(
                        "IAddressNode object (name: {0} type: {1}) not found in context", iRouteAddressNode.AddressNode.Name, iRouteAddressNode.AddressNode.Type));
                }
                if (route == null)
                {
                    throw new ObjectNotFoundException(String.Format(
                        "IRoute object (name: {0}) not found in context", iRouteAddressNode.Route.Name));
                }

                addresNodeRoute = new AddressNodeRoute
                {
                    Id = Guid.NewGuid(),
                    Addressnode_Id = addressNode.Id,
                    Route_Id = route.Id,
                    OrderNumber = iRouteAddressNode.OrderNumer
                };

                this.AddressNodeRoute.Add(addresNodeRoute);
                SaveChanges();

                // raiseCollectionChange false lets a caller adding many memberships raise one
                // notification itself. The save still happens on every call.
                if (raiseCollectionChange)
                {
                    OnCollectionChange(AddressNodeRoute, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<IRouteAddressNode> { iRouteAddressNode }));
                }
            }

            return addresNodeRoute;
        }

        /// <summary>
        /// Method to modify AddressNodeRoute object in the context
        /// </summary>
        /// <param name="iRouteAddressNode">AddressNodeRoute object</param>
        /// <returns>Modified object</returns>
        public AddressNodeRoute ModifyAddressNodeRoute(IRouteAddressNode iRouteAddressNode)
        {
            if (iRouteAddressNode == null) { throw new ArgumentNullException("iRouteAddressNode"); }

            // The lookup uses only the node and the route, so the entry is found whatever its
            // stored order number, and the assignment below writes the new value.
            AddressNode addressNode = FindAddressNode(iRouteAddressNode.AddressNode);
            Route route = FindRoute(iRouteAddressNode.Route);
            AddressNodeRoute addressNodeRoute = (addressNode != null && route != null)
                ? AddressNodeRoute.FirstOrDefault(e => e.Addressnode_Id == addressNode.Id && e.Route_Id == route.Id)
                : null;
            // Only the order number changes. The node and route links stay as they were.
            if (addressNodeRoute != null)
            {
                addressNodeRoute.OrderNumber = iRouteAddressNode.OrderNumer;

                SaveChanges();
                OnCollectionChange(AddressNodeRoute, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            else
            {
                throw new ObjectNotFoundException(String.Format("IRouteAddressNode object not found in context"));
            }

            return addressNodeRoute;
        }

        /// <summary>
        /// Method to remove IAddressNodeRoute object in context
        /// </summary>
        /// <param name="iRouteAddressNode">IAddressNodeRoute object</param>
        /// <returns>AddressNodeRoute object</returns>
        public AddressNodeRoute RemoveAddressNodeRoute(IRouteAddressNode iRouteAddressNode)
        {
            if (iRouteAddressNode == null) { throw new ArgumentNullException("iRouteAddressNode"); }

            AddressNodeRoute addressNodeRoute = FindAddressNodeRoute(iRouteAddressNode);

            // The membership is found by order number and names, as in FindAddressNodeRoute, so
            // the caller must pass its current order number.
            if (addressNodeRoute != null)
            {
                this.AddressNodeRoute.Remove(addressNodeRoute);

                this.SaveChanges();
                OnCollectionChange(this.AddressNodeRoute, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<IRouteAddressNode> { iRouteAddressNode }));
            }
            else
            {
                throw new ObjectNotFoundException(String.Format("IRouteAddressNode object not found in context"));
            }

            return addressNodeRoute;
        }

        #endregion
        #region Route

        /// <summary>
        /// Method to find in context Route object
        /// </summary>
        /// <param name="iRoute">IRoute object</param>
        /// <returns>Route object</returns>
        private Route FindRoute(IRoute iRoute)
        {
            // Routes are identified only by Name, so the name is the key that AddRoute,
            // ModifyRoute and RemoveRoute all rely on.
            return Route.FirstOrDefault(e => e.Name == iRoute.Name);
        }

        /// <summary>
        /// Method to add new Route object to context
        /// </summary>
        /// <param name="iRoute">IRoute object</param>
        /// <returns>New Route object</returns>
        public Route AddRoute(IRoute iRoute)
        {
            if (iRoute == null) { throw new ArgumentNullException("iRoute"); }

            // Adding a route with a name already in use returns the existing route, with no save
            // and no event.
            Route route = FindRoute(iRoute);

            if (route == null)
            {
                route = new Route
                {
                    Id = Guid.NewGuid(),
                    Name = iRoute.Name
                };

                this.Route.Add(route);

                SaveChanges();
                OnCollectionChange(Route, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<IRoute> { iRoute }));
            }

            return route;
        }

        /// <summary>
        /// Method to modify Route object in context
        /// </summary>
        /// <param name="iRoute">Route object</param>
        /// <param name="newName">New name of Route object</param>
        /// <returns>Modified object</returns>
        public Route ModifyRoute(IRoute iRoute, string newName)
        {
            if (iRoute == null) { throw new ArgumentNullException("iRoute"); }

            // The route is found by the name in iRoute, so the caller passes the old name there
            // and the new one in newName.
            Route route = FindRoute(iRoute);

            if (route != null)
            {
                route.Name = newName;

                SaveChanges();
                OnCollectionChange(Route, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            else
            {
                throw new ObjectNotFoundException(String.Format(
                    "IRoute object (name: {0}) not found in context", iRoute.Name));
            }

            return route;
        }

        /// <summary>
        /// Method to remove Route object in context
        /// </summary>
        /// <param name="iRoute">Route object</param>
        /// <returns>Route object</returns>
        public Route RemoveRoute(IRoute iRoute)
        {
            if (iRoute == null) { throw new ArgumentNullException("iRoute"); }

            Route route = FindRoute(iRoute);

            if (route != null)
            {
                // Only the Route row is removed here. Membership rows are not touched by this
                // method.
                this.Route.Remove(route);

                this.SaveChanges();
                OnCollectionChange(Route, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<IRoute> { iRoute }));
            }
            else
            {
                throw new ObjectNotFoundException(String.Format(
                    "IRoute object (name: {0}) not found in context", iRoute.Name));
            }

            return route;
        }

        #endregion
        #endregion
        #region Reads
        #region Read
        //
        // Reads
        //

        /// <summary>
        /// Method to find in context Read object
        /// </summary>
        /// <param name="iRead">Read object</param>
        /// <returns>Read object</returns>
        public Read FindRead(IRead iRead)
        {
            // Both the read and its measurement point are required, because the lookup keys come
            // from the point.
            if (iRead == null) { throw new ArgumentNullException("iRead"); }
            if (iRead.MeasurementPoint == null) { throw new ArgumentNullException("iRead.MeasurementPoint"); }

            // A read is matched by its point's device type and radio number, the exact measurement
            // date and the read type id. Reads that differ in any one of these count as different
            // reads.
            return Read
                .FirstOrDefault(e => e.MeasurementPoint != null && e.MeasurementPoint.DeviceType_Id == (int)iRead.MeasurementPoint.Type &&
                e.MeasurementPoint.RadioNumber == iRead.MeasurementPoint.RadioNumber &&
                e.MeasurementDate == iRead.MeasurementDate && e.ReadType_Id == (int)iRead.ReadType);
        }

        #endregion
        #endregion
        #endregion
    }
}
