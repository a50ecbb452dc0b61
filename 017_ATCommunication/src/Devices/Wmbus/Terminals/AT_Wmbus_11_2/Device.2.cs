/*
 * Reuses all AT_Wmbus_11 device behaviour and only narrows the model to the AtWmbus112 enum. Both
 * constructors run the base constructor first and then overwrite Model, and GetAvailableModels
 * lists the enum's values.
 */
using System;
using System.Linq;
using AT.Models.Devices.Models;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus;
using AT.Devices.Models.Wmbus.ApplicationData.MeasurementPoints.LF;
using AT.Exceptions;
using AT.Events;
using AT.Communication.Reads.Values;
using AT.Models.Events;
using AT.Communication.Reads.WmbusValues;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Communication.Registers;


namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11_2
{
    public class Device : AT_Wmbus_11.Device
    {
        /// <summary>
        /// Hides the base Model with a typed view. The getter casts whatever the base holds, which
        /// the constructors set to AT_Wmbus_11_2.
        /// </summary>
        public new AtWmbus112 Model { get { return (AtWmbus112)base.Model; } set { base.Model = value; } }

        public Device() : base()
        {
            this.Model = AtWmbus112.AT_Wmbus_11_2;   
        }

        public Device(TimeSpan timeSynchronizationThreshold)
            : base(timeSynchronizationThreshold)
        {
            this.Model = AtWmbus112.AT_Wmbus_11_2;
        }
        
        public AtWmbus112[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus112>.GetAvailableValues().ToArray();
        }
    }
}
