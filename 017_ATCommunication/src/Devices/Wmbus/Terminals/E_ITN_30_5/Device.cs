/*
 * Specialises the E_ITN_30_51 device for the Eitn305 model. It fixes the model enum, reports one
 * supported Sw value and swaps in a register collection whose settlement date and average
 * temperature registers use the E_ITN_30_5 encodings. Everything else is inherited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51;
using AT.Models.Devices.Models;
using AT.Communication.Protocols.Wmbus;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;
using AT.Models.Events;
using AT.Events;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_5
{
    public class Device : E_ITN_30_51.Device
    {
        /// <summary>
        /// Static, so every instance shares one set. It is built on the first read of SupportedSw
        /// and reused afterwards.
        /// </summary>
        private static HashSet<byte> _supportedSw;

        public new Eitn305 Model { get { return (Eitn305)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }

        public Device()
        {
            this.Model = Eitn305.v10;
        }

        /// <summary>
        /// Gets models of this device.
        /// </summary>
        public new Eitn305[] GetAvailableModels()
        {
            return EnumExtensionT<Eitn305>.GetAvailableValues().ToArray();
        }

        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                HashSet<byte> sw = _supportedSw;
                if (sw == null)
                {
                    sw = new HashSet<byte>() { 1 };

                    _supportedSw = sw;
                }

                return sw;
            }
        }

        public override AT.Models.Devices.Types Type
        {
            get { return AT.Models.Devices.Types.Eitn305; }
        }

        /// <summary>
        /// Resolves to the E_ITN_30_5 collection declared in this namespace, a subclass of the
        /// E_ITN_30_51 one. A new collection is created on each call.
        /// </summary>
        protected override AT.Communication.Registers.RegistersCollection GetRegisters()
        {
            return new RegistersCollection();
        }
    
    }
}
