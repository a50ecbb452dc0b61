/*
 * Holds the one-byte pulse-type setting, register 18, from which the volume and flow registers
 * read their pulse weight. Decoding turns the byte directly into a WaterMeterPulseTypes value, and
 * encoding accepts only the types given to the constructor. Every assignment of Value raises
 * PropertyChanged, so dependants that failed to decode earlier can retry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Data;
using AT.Communication.Registers;
using AT.Enums;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class Pulse : Register<PulseData>, INotifyPropertyChanged
    {
        public ICollection<WaterMeterPulseTypes> AvailablePulseWeights { get; private set; }

        public Pulse(ICollection<WaterMeterPulseTypes> availablePulseWeights)
        {
            AvailablePulseWeights = availablePulseWeights;
        }

        /// <summary>
        /// A new PulseData for PULSE_1_L_PER_IMP is built on each access.
        /// </summary>
        public PulseData DefaultValue { get { return new PulseData(WaterMeterPulseTypes.PULSE_1_L_PER_IMP); } }

        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number
        {
            get { return 18; }
        }

        public override bool IsReadOnly { get { return false; } }

        public override PulseData Value
        {
            get { return base.Value; }
            protected set
            {
                base.Value = value;
                // The event is raised after the base has stored the value, so handlers that read
                // Value see the new one.
                OnPropertyChanged("Value");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected override PulseData OnDecode(byte[] data)
        {
            // There is no range check here: any byte is cast to the enum, even one that names no
            // defined member.
            return new PulseData((WaterMeterPulseTypes)data[0]);
        }

        protected override byte[] OnEncode(PulseData value)
        {
            // For example, if the available list holds only PULSE_1_L_PER_IMP, encoding any other
            // type throws ArgumentException before any byte is produced.
            if (AvailablePulseWeights.Contains(value.Type) == false)
            {
                throw new ArgumentException(String.Format("Pulse weight {0} is not supported", value.Type));
            }
            return new[] { (byte)value.Type };
        }

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
