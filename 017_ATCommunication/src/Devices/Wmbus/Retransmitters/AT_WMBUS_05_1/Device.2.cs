/*
 * Represents one AT-WMBUS-05-1 retransmitter identified by its RA field, optionally carrying Rssi
 * and Afc readings. The model is fixed and has no setter. The AT-WMBUS-05-2, -3 and -4 classes
 * derive from this one and reuse its constructors and manufacturer code.
 */
using System;
using System.Linq;
using Apt.Utils.Conversion;
using Apt.Utils;
using AT.Communication.Registers;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Communication.Devices.Wmbus.Retransmitters.Data;

namespace AT.Communication.Devices.Wmbus.Retransmitters.AT_WMBUS_05_1
{
    public class Device : RetransmitterBase
    {
        /// <summary>
        /// Always Basic, whatever GetAvailableModels lists.
        /// </summary>
        public new AtWmbus051 Model
        {
            get
            {
                return AtWmbus051.Basic;
            }
        }

        public AtWmbus051[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus051>.GetAvailableValues().ToArray();
        }

        public sbyte? Rssi { get; set; }
        public byte? Afc { get; set; }

        public override Types Type
        {
            get
            {
                return Types.AtWmbus051;
            }
        }

        /// <summary>
        /// Leaves Rssi and Afc null.
        /// </summary>
        public Device(ushort raField)
        {
            RaField = raField;
        }

        public Device(ushort raField, sbyte? rssi, byte? afc)
        {
            RaField = raField;
            Rssi = rssi;
            Afc = afc;
        }

        /// <summary>
        /// Fixed code returned for every instance, including derived variants that do not override
        /// it.
        /// </summary>
        public override string ManufacturerCode
        {
            get { return "APA"; }
        }

    }
}
