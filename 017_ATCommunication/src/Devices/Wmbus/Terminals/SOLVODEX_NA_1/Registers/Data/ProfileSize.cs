using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Size and format of the profile.
    /// </summary>
    public class ProfileSize
    {
        /// <summary>
        /// Type of the profile.
        /// </summary>
        public ProfileTypes Type { get; set; }

        /// <summary>
        /// Size of the profile table.
        /// </summary>
        public byte Size { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The type name is upper-cased for display. Size is one byte, so 0..255.
            return string.Format("format: {0}, size {1}", Type.ToString().ToUpper(), Size);
        }
    }
}
