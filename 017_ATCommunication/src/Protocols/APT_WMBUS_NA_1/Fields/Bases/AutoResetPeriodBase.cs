using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    /// <summary>
    /// <para>Rappresenta il campo che imposta il periodo di reset ciclico dell'evento.</para>
    /// </summary>
    public abstract class AutoResetPeriodBase : FieldBaseT<byte>
    {
        #region Metodi della classe 'FieldBaseT'.

        /// <summary>
        /// Restituisce la lunghezza del campo..
        /// </summary>
        public override byte Length => 8;

        /// <summary>
        /// Restituisce la modalità di accesso al campo.
        /// </summary>
        public override PermissionTypes Permissions => PermissionTypes.Read | PermissionTypes.Write;

        /// <summary>
        /// <para>Decodifica i bytes passati come parametro nel valore del campo specificato.</para>
        /// </summary>
        /// <param name="data">Lista dei bytes da decodificare.</param>
        /// <returns>Restituisce un oggetto che rappresenta il valore decodificato.</returns>
        protected override byte OnDecode(byte[] data) { if (data.Length == 0) throw new ArgumentOutOfRangeException(nameof(data));

            // Every auto-reset period is a single byte (8 bits), so only the first byte is read
            // and any further bytes are ignored. Derived classes supply only the field Number.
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
