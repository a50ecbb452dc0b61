/*
 * Adapts a wireless M-Bus terminal to the device base by forwarding nearly every member to one
 * HeatMeterDevice. That meter is built lazily through the virtual GetHeatMeter the first time any
 * forwarding member is touched. Derived devices therefore change the meter's construction
 * arguments just by overriding that factory. Identity, radio number limits, encryption, decoding,
 * header matching, reads, events and registers all come from the single cached instance. Type and
 * Model stay local to this class.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus;
using AT.Models.Parameters;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Communication.Reads;
using AT.Communication.Registers;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Registers.Coders;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Events;
using AT.Models.Devices.Models;
using AT.Models.Devices;
using DateTime = System.DateTime;
using Types = AT.Models.Devices.Types;
using Frame = AT.Communication.Protocols.Wmbus.Frame;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_01
{
    public class Device : AT.Communication.Devices.Wmbus.Device<RegistersCollection>
    {
        /// <summary>
        /// Cached delegate. It is null until HeatMeter is first read, then reused for the life of
        /// the device.
        /// </summary>
        private HeatMeterDevice _heatMeter;
        public Device() : base(null, null, null)
        {
            this.Model = AtWmbusMr01.AT_Wmbus_Mr_01;
        }

        public override IEnumerable<global::AT.Models.Events.Types> AvailableEvents
        {
            get
            {
                return HeatMeter.AvailableEvents;
            }
        }

        /// <summary>
        /// Creates the meter on first access and caches it, so every forwarding member sees the
        /// same instance. Because creation happens here and not in a constructor, an override of
        /// GetHeatMeter in a derived device is honoured.
        /// </summary>
        public HeatMeterDevice HeatMeter
        {
            get { return _heatMeter ?? (_heatMeter = GetHeatMeter()); }
        }

        public override Types Type
        {
            get
            {
                return Types.AtWmbusMr01;
            }
        }

        public new AtWmbusMr01 Model { get { return (AtWmbusMr01)base.Model; } set { base.Model = value; } }

        /// <summary>
        /// Several derived devices override this to return a fixed string instead of asking the
        /// heat meter.
        /// </summary>
        public override string ManufacturerCode
        {
            get { return this.HeatMeter.ManufacturerCode;}
        }

        public override bool IsRotaryRegister
        {
            get { return this.HeatMeter.IsRotaryRegister; }
        }
      
        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return this.HeatMeter.ConfigurationSecurity; }
        }

        public override uint MinRadioNumber
        {
            get { return this.HeatMeter.MinRadioNumber; }
        }

        public override uint MaxRadioNumber
        {
            get { return this.HeatMeter.MaxRadioNumber; }
        }

        public override MeterTypes MeterType
        {
            get { return this.HeatMeter.MeterType; }
        }

        public override EncryptionModes EncryptionMode
        {
            get { return this.HeatMeter.EncryptionMode; }
        }

        public override byte Hw
        {
            get { return this.HeatMeter.Hw; }
        }

        public override IEnumerable<byte> SupportedSw
        {
            get { return this.HeatMeter.SupportedSw; }
        }

        /// <summary>
        /// The setter writes through to the heat meter. Setting Sw before any read therefore forces
        /// the meter to be created, and the value is kept there, not in this object.
        /// </summary>
        public override byte Sw
        {
            get
            {
                return this.HeatMeter.Sw;
            }
            set
            {
                this.HeatMeter.Sw = value;
            }
        }

        /// <summary>
        /// As with Sw and RadioNumber, an assigned value is stored only in the heat meter.
        /// </summary>
        public override byte[] AField
        {
            get
            {
                return HeatMeter.AField;
            }

            set
            {
                HeatMeter.AField = value;
            }
        }

        public override uint RadioNumber
        {
            get { return this.HeatMeter.RadioNumber; }
            set
            {
                this.HeatMeter.RadioNumber = value;
            }
        }

        /// <summary>
        /// Decoding, header decoding and event details all run in the heat meter, so whatever state
        /// they produce lives there rather than here.
        /// </summary>
        public override void Decode(Frame frame)
        {
            this.HeatMeter.Decode(frame);
        }

        public override void DecodeHeader(AT.Communication.Protocols.Wmbus.DataLinkLayer.Header header)
        {
            this.HeatMeter.DecodeHeader(header);
        }

        internal override IEnumerable<global::AT.Models.Events.IEvent> GetEventsDetails(DateTime readDate, ReadData[] loggedReads)
        {
            return this.HeatMeter.GetEventsDetails(readDate, loggedReads);
        }

        /// <summary>
        /// Factory for the delegate. Derived devices override it to pass a different Types value or
        /// byte set. Each call builds a new instance with fixed constant arguments, but HeatMeter
        /// calls it only once per device.
        /// </summary>
        protected virtual HeatMeterDevice GetHeatMeter()
        {
            return new HeatMeters.HeatMeterDevice(Types.AtWmbusMr09, "APA", 55, new HashSet<byte>() { 17 });
        }

        public override ReadData[] GetReads(DateTime readDate)
        {
            return this.HeatMeter.GetReads(readDate);
        }

        /// <summary>
        /// Exposes the heat meter's own register collection, so callers see the same collection the
        /// meter holds.
        /// </summary>
        protected override RegistersCollection GetRegisters()
        {
            return this.HeatMeter.Registers;
        }

        /// <summary>
        /// Whether a frame header belongs to this device is decided entirely by the heat meter.
        /// </summary>
        public override bool IsMatched(Header header)
        {
            return this.HeatMeter.IsMatched(header);
        }

        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            throw new NotImplementedException();
        }

        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            throw new NotImplementedException();
        }

        protected override void OnDecode(Frame frame)
        {
            throw new NotImplementedException();
        }

        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a new list of three event types on every call.
        /// </summary>
        protected override IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents()
        {
            return new List<global::AT.Models.Events.Types>() 
                        { 
                            global::AT.Models.Events.Types.M04_Potres, 
                            global::AT.Models.Events.Types.M31_EngPrekMagneta, 
                            global::AT.Models.Events.Types.M32_EngPovrMagneta 
                        };
        }

        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            throw new NotImplementedException();
        }

        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            throw new NotImplementedException();
        }

        protected override bool AreLoggedReadsReceived()
        {
            throw new NotImplementedException();
        }
    }
}
