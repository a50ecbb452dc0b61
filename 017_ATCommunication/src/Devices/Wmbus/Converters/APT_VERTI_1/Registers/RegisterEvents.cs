using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Register of events
    /// </summary>
    public abstract class RegisterEvents : Register<HashSet<Enums.Events>[]>
    {
        #region Overrides of RegisterBase<HashSet<Enums.Events>[]>
        /// <summary>
        /// Indicates whether the register is read only
        /// </summary>
        public override bool IsReadOnly 
        { 
            get { return true; } 
        }

        /// <summary>
        /// Length of the register data
        /// </summary>
        public override byte Length 
        {
            get
            {
                // Four 16-bit words, each one a set of Events flags. Subclasses supply only the
                // register number.
                return 8;
            } 
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        /// <summary>
        /// Executes processing on decoding
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// decoded value
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">data</exception>
        protected override HashSet<Enums.Events>[] OnDecode(Byte[] data)
        {
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException("data");
            var result = new HashSet<Enums.Events>[4];
            for (int i = 0; i < 4; i++)
            {
                result[i] = new HashSet<Enums.Events>();
                var events = (Enums.Events)data.ToUInt16(2 * i, true);
                // Bits with no matching Events member are dropped. HasFlag is always true for a
                // member whose value is 0, so such a member lands in every set.
                foreach (Enums.Events evt in Enum.GetValues(typeof (Enums.Events)))
                {
                    if (events.HasFlag(evt))
                        result[i].Add(evt);
                }
            }
            return result;
        }

        /// <summary>
        /// Executes processing on encoding
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// encoded byte array
        /// </returns>
        protected override Byte[] OnEncode(HashSet<Enums.Events>[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // Exactly four sets are encoded; any beyond the fourth are ignored.
            if (value.Length < 4)
                throw new ArgumentOutOfRangeException("value");

            var result = new Byte[Length];

            for (int i = 0; i < 4; i++)
            {
                // ORs the set into one word, e.g. {0x0001, 0x0004} gives 0x0005. An empty set
                // gives 0, and a null set leaves its word zero.
                var events = value[i]?.Aggregate((ushort)0, (current, e) => (ushort)(current | (ushort)e));
                events?.GetBytes(true, result, 2 * i);
            }
            return result;
        }

        #endregion
    }
}
