/*
 * Retransmitter 05.2 reuses all of the 05.1 behaviour and changes only the reported model and
 * device type. Because Model is hidden with new rather than overridden, code that holds the object
 * through an AT_WMBUS_05_1.Device reference still reads AtWmbus051.
 */
using AT.Communication.Devices.Wmbus.Retransmitters.Data;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Retransmitters.AT_WMBUS_05_2
{
    /// <summary>
    /// Retransmiter AT-WMBUS-05.2
    /// </summary>
    public class Device : AT_WMBUS_05_1.Device
    {
        #region Properties

        public new AtWmbus052 Model
        {
            get
            {
                return AtWmbus052.Basic;
            }
        }
        public override Types Type
        {
            get
            {
                return Types.AtWmbus052;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both constructors only pass their values on to the 05.1 base.
        /// </summary>
        public Device(ushort raField) : base(raField) { }

        public Device(ushort raField, sbyte? rssi, byte? afc) : base(raField, rssi, afc) { }

        #endregion
    }
}
