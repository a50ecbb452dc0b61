/*
 * Supplies this converter's registers on demand instead of up front: GetRegisters returns an empty
 * list, and GetOrCreateRegister builds a register object when its number is asked for. A number is
 * first passed to the base collection. Only when that yields null is the number cast to
 * RegisterCodes and matched to one of the concrete register classes. Each newly built register is
 * added to Registers before it is returned, while numbers with no matching code produce null and
 * leave the collection unchanged. UnsupportedRegisters is null here.
 */
using System.Collections.Generic;

using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using RegisterCodes = AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums.RegisterCodes;
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1
{
    /// <summary>
    /// Collection of APT_VERTI_1 registers. Stores also registers not configurable in managed way.
    /// </summary>
    internal class RegistersCollection : AT.Communication.Registers.RegistersCollection
    {
        /// <summary>
        /// <see cref="AT.Communication.Registers.RegistersCollection.UnsupportedRegisters"/>.
        /// </summary>
        public override UnsupportedRegisters UnsupportedRegisters => null;

        /// <summary>
        /// <see cref="AT.Communication.Registers.RegistersCollection.GetRegisters"/>.
        /// </summary>
        protected override IList<IRegister> GetRegisters()
        {
            // No register is created ahead of time; all of them come from GetOrCreateRegister.
            var registers = new List<IRegister>();
            return registers;
        }

        /// <summary>
        /// <see cref="AT.Communication.Registers.RegistersCollection.GetOrCreateRegister(byte)"/>.
        /// </summary>
        public override IRegister GetOrCreateRegister(byte number)
        {
            // A register found by the base lookup wins, so the switch runs only when the base
            // returns null.
            var register = base.GetOrCreateRegister(number);
            if (register != null)
                return register;
            // The byte is cast straight to RegisterCodes, so the switch matches the enum member
            // whose value equals the register number.
            switch ((RegisterCodes) number)
            {
                case RegisterCodes.SoftwareVersion:
                    register = new Registers.SoftwareVersion();
                    break;
                case RegisterCodes.HardwareVersion:
                    register = new Registers.HardwareVersion();
                    break;
                case RegisterCodes.SerialNumber:
                    register = new Registers.SerialNumber();
                    break;
                case RegisterCodes.ManufacturerCode:
                    register = new Registers.ManufacturerCode();
                    break;
                case RegisterCodes.DeviceType:
                    register = new Registers.DeviceType();
                    break;
                case RegisterCodes.PinCode:
                    register = new Registers.PinCode();
                    break;
                case RegisterCodes.BluetoothName:
                    register = new Registers.BluetoothName();
                    break;
                case RegisterCodes.OngoingEvents:
                    register = new Registers.OngoingEvents();
                    break;
                case RegisterCodes.StoredEvents:
                    register = new Registers.StoredEvents();
                    break;
                case RegisterCodes.EventRegistryEnable:
                    register = new Registers.EventRegistryEnable();
                    break;
                case RegisterCodes.EventRegistry:
                    register = new Registers.EventRegistry();
                    break;
                case RegisterCodes.RadioConfig:
                    register = new Registers.RadioConfig();
                    break;
                case RegisterCodes.RadioState:
                    register = new Registers.RadioState();
                    break;
                case RegisterCodes.BatteryState:
                    register = new Registers.BatteryState();
                    break;
                case RegisterCodes.SnifferConfig:
                    register = new Registers.SnifferConfig();
                    break;
                case RegisterCodes.Na1BootloaderRadioLinkParams:
                    register = new Registers.Na1BootloaderRadioLinkParams();
                    break;
                case RegisterCodes.Na1BootParams:
                    register = new Registers.Na1BootParams();
                    break;
                // Numbers outside the listed codes return null without touching Registers.
                default:
                    return null;
            }
            // The new instance is kept in Registers, so the collection holds it after this call.
            Registers.Add(register);
            return register;
        }
    }
}
