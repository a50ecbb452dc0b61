/*
 * Maps register 38, a writable 16-bit manufacturer-specific word, to and from a list of event
 * types. Decoding splits the word into its EventCodes and translates each through
 * DeviceEvents.EventCodesToTypesMap; encoding runs the same map in reverse and packs the codes
 * back into two bytes. Before encoding, every requested type is checked against the stored events
 * the device supports.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Models.Events;
using Apt.Utils;
using System.Collections.Generic;
using System.Linq;
using BaseTypes = AT.Models.Parameters.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class FrameConfigurationEvents : WmbusRegister<List<Types>>
    {
        public IEnumerable<Types> AvailableEvents
        {
            get { return DeviceEvents.StaticAvailableStoredEvents; }
        }

        public override bool IsEnergyProfile
        {
            get { return true; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        public override byte Number
        {
            get { return 38; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool CanBeSaved
        {
            get { return true; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        internal FrameConfigurationEvents()
        {
        }

        public override List<Types> OnDecode(Parameter parameter)
        {
            // Bytes 0-1 are read as one UInt16, and each EventCodes value found in it becomes one
            // list entry.
            return EnumExtensionT<EventCodes>.GetValues(BitConverterExtension.ToUInt16(parameter.Data, 0)).Select(e => DeviceEvents.EventCodesToTypesMap.Forward[e]).ToList();
        }

        protected override byte[] OnEncode(List<Types> value)
        {
            byte[] data = BitConverterExtension.GetBytes(EnumExtensionT<EventCodes>.ToUInt16(value.Select(e => DeviceEvents.EventCodesToTypesMap.Reverse[e])));

            // Loads the packed bytes into the register's Parameter and returns its Data, so the
            // written frame matches the stored parameter.
            Parameter.Decode(data);
            return Parameter.Data;
        }

        protected override void ValidateOnEncode(List<Types> value)
        {
            // Each item must appear in AvailableEvents or ValidationUtils throws; an empty list
            // passes.
            var aes = AvailableEvents;

            foreach (var item in value)
            {
                ValidationUtils.ThrowIfIsOutOfRange(aes, item);
            }
        }
    }
}
