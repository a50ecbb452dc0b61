/*
 * Retransmitter device identified by its RaField, with optional raw RSSI and AFC bytes stored
 * exactly as given. The model and manufacturer code are fixed. The 05.2, 05.3 and 05.4 devices
 * derive from this class and change only Model and Type.
 */
using AT.Communication.Devices.Wmbus.Retransmitters.Data;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Utils;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Retransmitters.AT_WMBUS_05_1
{
    /// <summary>
    /// Retransmiter AT-WMBUS-05.1
    /// </summary>
    public class Device : RetransmitterBase
    {
        #region Properties
        public AtWmbus051 Model
        {
            get
            {
               return AtWmbus051.AtWmbus051;
            }
        }

        public AtWmbus051[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus051>.GetAvailableValues().ToArray();
        }

        /// <summary>
        /// Raw signal bytes; unlike DataB6, the AFC byte is kept here without conversion.
        /// </summary>
        public sbyte? Rssi { get; set; }
        public byte? Afc { get; set; }
        public override Types Type
        {
            get
            {
                return Types.AtWmbus051;
            }
        }



        #endregion

        #region Constructors
        public Device(ushort raField)
        {
            this.RaField = raField;
        }

        /// <summary>
        /// Leaves Rssi and Afc null when the one-argument constructor is used.
        /// </summary>
        public Device(ushort raField, sbyte? rssi, byte? afc)
        {
            this.RaField = raField;
            this.Rssi = rssi;
            this.Afc = afc;
        }

        #endregion


        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }
    }
}
