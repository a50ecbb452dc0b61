/*
 * Models a one-byte, writable device register numbered 0x12 that holds a water meter pulse weight.
 * Decoding casts the first byte to the pulse type. Encoding refuses any type that is not in the
 * collection given to the constructor. Setting Value raises PropertyChanged so that bound
 * listeners refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Data;
using AT.Communication.Registers;
using AT.Enums;

namespace AT.Communication.Devices.Wmbus.Terminals.
    AT_Wmbus_04.Registers
{
    public class Pulse : Register<PulseData>,
        INotifyPropertyChanged
    {
        public ICollection<WaterMeterPulseTypes>
            AvailablePulseWeights { get; private set; }

        public Pulse(ICollection<WaterMeterPulseTypes>
            availablePulseWeights)
        {
            // The reference is stored as passed, not copied, and OnEncode checks against it, so it
            // must not be null.
            AvailablePulseWeights = availablePulseWeights;
        }

        public PulseData DefaultValue
        {
            get
            {
                return new
                    PulseData(WaterMeterPulseTypes.
                    PULSE_1_L_PER_IMP);
            }
        }
        public override byte Length
        {
            get { return 1; }
            // Assignments are ignored, so the length always stays 1.
            set {}
        }

        public override byte Number
        {
            get { return 0x12; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override PulseData Value
        {
            get { return base.Value; }
            protected set
            {
                base.Value = value;
                OnPropertyChanged("Value");
            }
        }
        protected override PulseData OnDecode(byte[] data)
        {
            // Only data[0] is read, and any byte casts even when it is no defined member; unlike
            // OnEncode, no weight check is done here.
            return new
                PulseData((WaterMeterPulseTypes)(data[0]));
        }
        protected override byte[] OnEncode(PulseData value)
        {
            // A weight missing from the list throws before any byte is produced.
            if (!AvailablePulseWeights.Contains(value.Type))
            {
                throw new
                    ArgumentException("Pulse weight " + value.Type +
                    " is not supported");
            }
            return new byte[1]{(byte)value.Type};
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
