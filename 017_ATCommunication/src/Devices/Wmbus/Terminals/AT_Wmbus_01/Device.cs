using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Communication.Devices.Wmbus.Terminals.Registers;
using AT.Enums;
using AT.Models.Devices;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Models.Events;
using AT.Models.Devices.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01
{
    ///<summary>
    ///Represents the AT-Wmbus-01 device.
    ///</summary>
    public partial class Device : AT_Wmbus_07.Device
    {
        ///<summary>
        ///Creates a new instance of the <see cref = "Device" /> class.
        ///</summary>
        public Device()
        {
            Model = AtWmbus01.None;
        }

        ///<summary>
        ///Creates a new instance of the <see cref = "Device" /> class.
        ///</summary>
        ///<param name = "timeSynchronizationThreshold">Threshold for device time synchronization.</param>
        public Device(TimeSpan timeSynchronizationThreshold)
            : base(timeSynchronizationThreshold)
        {
            Model = AtWmbus01.None;
        }

        /// <summary>
        /// Lists every defined model value, including None.
        /// </summary>
        public AtWmbus01[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus01>.GetAvailableValues().ToArray();
        }

        protected override IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents()
        {
            return AT_Wmbus_01.Registers.DeviceEvents.StaticAvailableEvents;
        }

		///<summary>
        ///Hardware version.
        ///</summary>
        public override byte Hw { get { return 1; } }

        /// <summary>
        /// Built lazily on first access and shared by all instances of this device type.
        /// </summary>
        static private HashSet<byte> _supportedSw;
        ///<summary>
        ///Firmware versions supported by this device.
        ///</summary>
        public override IEnumerable<byte> SupportedSw
        {
            get { return _supportedSw ?? (_supportedSw = new HashSet<byte> { 1 }); }
        }

        ///<summary>
        ///Device type.
        ///</summary>
        public override global::AT.Models.Devices.Types Type { get { return global::AT.Models.Devices.Types.AtWmbus01; } }

        ///<summary>
        ///Device model.
        ///</summary>
        new public AtWmbus01 Model { get { return (AtWmbus01)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }

        /// <summary>
        /// The registers are built from this model's pulse weights with register 1 marked as
        /// unsupported.
        /// </summary>
        protected override RegistersCollectionHeaderA0 GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }

        /// <summary>
        /// Only one pulse type exists, so the registers always use a weight of 0.25 l per pulse.
        /// </summary>
        static readonly ICollection<WaterMeterPulseTypes> AvailablePulseWeightsLis = new[] { WaterMeterPulseTypes.PULSE_0_25_L_PER_IMP };

        /// <summary>
        /// Available pulse weight set if left empty by registers needed for creation
        /// </summary>
        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights { get { return AvailablePulseWeightsLis; } }

        protected override UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                return new UnsupportedRegisters()
                {
                    new UnsupportedRegister(1, 1),
                };
            }
        }

        /// <summary>
        /// Encodes all given registers in one pass and refuses to return a partial frame when any
        /// of them failed.
        /// </summary>
        public override byte[] GetDataCfgToWrite(ICollection<IRegister> registers)
        {
            RegisterCoder coder = new RegisterCoder(true);

            byte[] data = coder.Encode(registers);

            if (coder.HasRegistersWithErrors)
            {
                throw new Exception(string.Format("Register encode exception"));
            }

            return data;
        }
    }
}
