using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Volume check during the day, exceeding the threshold also generates radio transmission outside the standard time window.
    /// </summary>
    public class VolumeDuringTheDayThreshold : Bases.FieldBaseT<ushort>
    {
        #region Metodi della classe 'FieldBaseT'.

        /// <summary>
        /// Restituisce la lunghezza del campo.
        /// </summary>
        public override byte Length => 16;

        /// <summary>
        /// Restituisce il codice del campo.
        /// </summary>
        public override byte Number => (byte)FieldsNumbers.VolumeDuringTheDayThreshold;

        /// <summary>
        /// Restituisce la modalità di accesso al campo.
        /// </summary>
        public override Bases.PermissionTypes Permissions => Bases.PermissionTypes.Read | Bases.PermissionTypes.Write;

        /// <summary>
        /// <para>Decodifica i bytes passati come parametro nel valore del campo specificato.</para>
        /// </summary>
        /// <param name="data">Lista dei bytes da decodificare.</param>
        /// <returns>Restituisce un oggetto che rappresenta il valore decodificato.</returns>
        protected override ushort OnDecode(byte[] data)
        {
            // Two bytes are needed because the field is 16 bits long; shorter input is rejected
            // here rather than failing inside the conversion.
            if (data.Length < 2) throw new ArgumentOutOfRangeException(nameof(data));

            // Reads the first two bytes as an unsigned 16-bit value using the byte order selected
            // by the true flag, which must match the order used by OnEncode below.
            return data.ToUInt16(0, true);
        }

        /// <summary>
        /// <para>Codifica il valore del campo specificato nei bytes corrispondenti senza effettuare controlli dei valori passati come parametro.</para>
        /// </summary>
        /// <param name="value">Valore da codificare.</param>
        /// <returns>Restituisce una lista di bytes.</returns>
        protected override byte[] OnEncode(ushort value) => value.GetBytes(true);

        #endregion
    }
}
