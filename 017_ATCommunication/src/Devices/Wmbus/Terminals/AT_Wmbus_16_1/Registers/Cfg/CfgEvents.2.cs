namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Communication.Registers;
    using Apt.Utils.Conversion;
    using AT.Models.Events;
    using AT.Models.Parameters;
    using Apt.Utils;

    using Types = AT.Models.Events.Types;

    /// <summary>
    /// Configuration of events register.
    /// </summary>
    public class CfgEvents : FrameConfigurationT<Types>
    {
        private readonly RegistersCollection _collection;

        private readonly DeviceEvents _deviceEvents;

        /// <summary>
        /// Gets the maximum amount of items.
        /// </summary>
        /// <value>
        /// The maximum amount of items.
        /// </value>
        protected override int MaximumAmountOfItems
        {
            get
            {
                // Every available event may be selected at once.
                return AvailableValuesProvider.Values.Count;
            }
        }

        /// <summary>
        /// Gets the occupied frame length.
        /// </summary>
        /// <value>
        /// The occupied frame length.
        /// </value>
        internal int OccupiedFrameLength
        {
            get
            {
                if (Value == null)
                {
                    return 0;
                }

                return GetOccupiedFrameLength(Value);
            }
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public override byte Length
        {
            get
            {
                // The register holds the selected events as one two-byte bitfield.
                return 2;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public override byte Number
        {
            get
            {
                return 0xB4;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "1")]
        internal CfgEvents(DeviceEvents deviceEvents, RegistersCollection collection)
            : base(new AvailableEventsProvider())
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }

            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            _deviceEvents = deviceEvents;
            _collection = collection;
        }

        private int GetOccupiedFrameLength(IEnumerable<Types> eventsCodes)
        {
            int result = 0;

            // Each event maps to the register holding its data. The frame needs room for the
            // largest of these plus its number byte.
            foreach (var registerNumber in eventsCodes.Select(e => _deviceEvents.GetRegisterNumber(e)))
            {
                var register = _collection.GetOrCreateRegister(registerNumber);
                var length = 1 + register.Length;

                if (length > result)
                {
                    result = length;
                }
            }

            return result;
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// register value on data bytes
        /// </returns>
        protected override byte[] OnEncode(IList<Types> value)
        {
            // An event type missing from the reverse map throws. Duplicates in the list leave the
            // bitfield unchanged, because setting a bit twice changes nothing.
            return
                BitConverterExtension.GetBytes(
                    EnumExtensionT<EventCodes>.ToUInt16(
                        value.Select(e => DeviceEvents.EventCodesToTypesMap.Reverse[e])),
                    true);
        }

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>decoded value</returns>
        protected override IList<Types> OnDecode(byte[] data)
        {
            // The two bytes are read with the same endianness flag as in OnEncode.
            return EnumExtensionT<EventCodes>.GetValues(BitConverterExtension.ToUInt16(data, 0, true))
                        .Select(e => DeviceEvents.EventCodesToTypesMap.Forward[e]).ToList();
        }

        /// <summary>
        /// Gets the available events.
        /// </summary>
        /// <value>
        /// The available events.
        /// </value>
        public IEnumerable<Types> AvailableEvents 
        { 
            get
            {
                return DeviceEvents.StaticAvailableEvents;
            }
        }

        /// <summary>
        /// Available events provider.
        /// </summary>
        private class AvailableEventsProvider : IValuesProvider<Types>
        {
            /// <summary>
            /// Gets the values.
            /// </summary>
            /// <value>
            /// The values.
            /// </value>
            public ICollection<Types> Values 
            { 
                get
                {
                    // A new list is built on each read, so changes to it are not kept.
                    var result =
                        EnumExtensionT<EventCodes>.GetAvailableValues()
                                            .Select(e => DeviceEvents.EventCodesToTypesMap.Forward[e])
                                            .ToList();

                    return result;
                }
            }
        }
    }
}
