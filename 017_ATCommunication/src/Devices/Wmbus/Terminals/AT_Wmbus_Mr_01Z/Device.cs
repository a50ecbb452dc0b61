/*
 * Keeps the AT_Wmbus_Mr_01 heat meter construction and all forwarding unchanged. It differs only
 * in the reported device Type and in the AtWmbusMr01z Model set by the constructor.
 */
using System;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Models.Devices.Models;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_01Z
{
    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override Types Type
        {
            get
            {
                return Types.AtWmbusMr01z;
            }
        }

        public new AtWmbusMr01z Model { get { return (AtWmbusMr01z)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }

        public Device()
        {
            this.Model = AtWmbusMr01z.AT_Wmbus_Mr_01Z;
        }
    }
}
