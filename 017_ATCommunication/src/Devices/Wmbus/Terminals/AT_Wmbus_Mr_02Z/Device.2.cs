/*
 * Inherits the AT_Wmbus_Mr_01 heat meter and forwarding as they are. Only the reported device Type
 * and the AtWmbusMr02z Model set in the constructor differ.
 */
using System;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Models.Devices.Models;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_02Z
{
    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override Types Type
        {
            get
            {
                return Types.AtWmbusMr02z;
            }
        }
        public new AtWmbusMr02z Model { get { return (AtWmbusMr02z)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }

        public Device()
        {
            this.Model = AtWmbusMr02z.AT_Wmbus_Mr_02Z;
        }
    }
}
