namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Apt.Utils.Conversion;
    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
    using AT.Models.Events;
    using AT.Models.Parameters;
    using AT.Communication.Registers;
    using Apt.Utils;

    using Types = AT.Models.Events.Types;

    /// <summary>
    /// Autoreset register.
    /// </summary>
    public class CfgAutoreset : Register<Data.CfgAutoreset>
    {
        /// <summary>
        /// Gets the maximum reset after.
        /// </summary>
        /// <value>
        /// The maximum reset after.
        /// </value>
        public ushort MaxResetAfter
        {
            get
            {
                // The upper limit is the full range of the two-byte field.
                return 0xFFFF;
            }
        }

        /// <summary>
        /// Gets the minimum reset after.
        /// </summary>
        /// <value>
        /// The minimum reset after.
        /// </value>
        public ushort MinResetAfter
        {
            get
            {
                return 2;
            }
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
                return Registers.DeviceEvents.StaticAvailableEvents;
            }
        }
        
        #region IRegister properties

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
                return 4;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get
            {
                return 0xA4;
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

        #endregion

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>decoded value</returns>
        [SuppressMessage(
            "Microsoft.Globalization", 
            "CA1303:Do not pass literals as localized parameters", 
            MessageId = "AT.ArgumentException.#ctor(System.String,System.String)")]
        protected override Data.CfgAutoreset OnDecode(byte[] data)
        {
            // Bytes 0 and 1 hold the reset period and bytes 2 and 3 hold the event bitfield, each
            // read with the same endianness flag as in OnEncode.
            var resetAfter = BitConverterExtension.ToUInt16(data, 0, true);
            var eventsBitfield = BitConverterExtension.ToUInt16(data, 2, true);
            // The result of this call is discarded; only the call inside the initializer below is
            // used.
            EnumExtensionT<EventCodes>.GetValues(eventsBitfield);

            var result = new Data.CfgAutoreset
                {
                    ResetAfter = resetAfter,
                    EventsToReset = EnumExtensionT<EventCodes>.GetValues(eventsBitfield)
                        .Select(e => Registers.DeviceEvents.EventCodesToTypesMap.Forward[e]).ToList()
                };

            return result;
        }

        /// <summary>
        /// Validates the on encode.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Value is out of range.</exception>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "value",
            Justification = "Value has been validated in parent class method")]
        protected override void ValidateOnEncode(Data.CfgAutoreset value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinResetAfter, MaxResetAfter, value.ResetAfter);
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// register value on data bytes
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "value")]
        protected override byte[] OnEncode(Data.CfgAutoreset value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            ushort eventsBitfield = 0;

            // A null event list encodes as an empty bitfield, so no events are reset.
            if (value.EventsToReset != null)
            {
                eventsBitfield = EnumExtensionT<EventCodes>.ToUInt16(value.EventsToReset
                    .Select(e => Registers.DeviceEvents.EventCodesToTypesMap.Reverse[e]));
            }

            var result = new byte[4];
            BitConverterExtension.GetBytes(value.ResetAfter, true, result, 0);
            BitConverterExtension.GetBytes(eventsBitfield, true, result, 2);

            return result;
        }
    }
}
