/*
 * Hardware-11 device variant that keeps all of AT_Wmbus_11.Device and changes only the model type
 * to AtWmbus112.
 */
using System;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11_2
{
    #region Class Device

    public class Device : AT_Wmbus_11.Device
    {
        /// <summary>
        /// The cast to DeviceBase reaches the root Model directly and skips
        /// AT_Wmbus_11.Device.Model, whose getter casts to AtWmbus11.
        /// </summary>
        public new AtWmbus112 Model
        {
            get { return (AtWmbus112)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }

        /// <summary>
        /// The parent constructor runs first and stores AtWmbus11.WmbusT1; this line then replaces
        /// it with the AtWmbus112 value.
        /// </summary>
        public Device()
        {
            Model = AtWmbus112.WmbusT1;
        }

        public Device(TimeSpan timeSynchronizationThreshold) : base(timeSynchronizationThreshold)
        {
            Model = AtWmbus112.WmbusT1;
        }

        public new AtWmbus112[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus112>.GetAvailableValues().ToArray();
        }
    }

    #endregion
}
