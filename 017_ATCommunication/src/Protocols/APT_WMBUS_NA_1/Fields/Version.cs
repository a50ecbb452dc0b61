using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Device dependent: application version dedicated to the manufacturer or middleware.
    /// </summary>
    public class Version : Bases.FieldBaseT<byte>
    {
        #region Metodi della classe 'FieldBaseT'.

        /// <summary>
        /// Restituisce la lunghezza del campo.
        /// </summary>
        public override byte Length => 8;

        /// <summary>
        /// Restituisce il codice del campo.
        /// </summary>
        public override byte Number => (byte)FieldsNumbers.Version;

        /// <summary>
        /// Restituisce la modalità di accesso al campo.
        /// </summary>
        public override Bases.PermissionTypes Permissions => Bases.PermissionTypes.Read;

        /// <summary>
        /// <para>Decodifica i bytes passati come parametro nel valore del campo specificato.</para>
        /// </summary>
        /// <param name="data">Lista dei bytes da decodificare.</param>
        /// <returns>Restituisce un oggetto che rappresenta il valore decodificato.</returns>
        protected override byte OnDecode(byte[] data) { if (data.Length == 0) throw new ArgumentOutOfRangeException(nameof(data));
            // The field is one byte wide (Length is in bits, 8), so only the first byte is read
            // and any further bytes are ignored. An empty array is rejected by the check above
            // instead of failing on the index.
            return data[0];
        }

        /// <summary>
        /// <para>Codifica il valore del campo specificato nei bytes corrispondenti senza effettuare controlli dei valori passati come parametro.</para>
        /// </summary>
        /// <param name="value">Valore da codificare.</param>
        /// <returns>Restituisce una lista di bytes.</returns>
        protected override byte[] OnEncode(byte value) => new byte[] { value };

        #endregion
    }
}
