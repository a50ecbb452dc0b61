namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth
{
    using System.Collections.Generic;
    using AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.Registers;
    using AT.Communication.Registers;
    using AT.Communication.Registers.Coders;
    using AT.Models.Parameters;

    /// <summary>
    /// Defines device register collection.
    /// </summary>
    public class RegistersCollection : AT.Communication.Registers.RegistersCollection
    {
        /// <summary>
        /// Gets unsupported registers.
        /// </summary>
        /// <value>Unsupported registers.</value>
        public override UnsupportedRegisters UnsupportedRegisters { get { return null; } }

        /// <summary>
        /// Gets the registers - overload this collection to add registers to object.
        /// </summary>
        /// <returns>The registers.</returns>
        protected override IList<IRegister> GetRegisters()
        {
            // A new array is built on each call. It fixes the nine registers the device exposes,
            // in this order, including StatusFlags, GsmRssi and GsmLacCid.
            return new IRegister[] 
            { 
                new DeviceSoftwareVersion(), new DeviceHardwareVersion(), new DeviceSerialNumber(), new StatusFlags(), 
                new DeviceVoltage(), new GsmImei(), new GsmIccid(), new GsmRssi(), new GsmLacCid()
            };
        }
    }
}
