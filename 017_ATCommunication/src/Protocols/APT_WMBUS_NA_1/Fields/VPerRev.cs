using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data;
using Apt.Utils;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// <para>Volume per revolution.</para>
    /// </summary>
    public class VPerRev : Bases.FieldBaseT<VPerRevValues>
    {
        /// <summary>
        /// Inizializza l'istanza della classe impostando l'offset del bit di riferimento.
        /// </summary>
        /// <param name="bitOffset"></param>
        public VPerRev(byte bitOffset) { _bitOffset = bitOffset; }

        #region Proprietà della classe 'FieldBaseT'.

        /// <summary>
        /// Restituisce la lunghezza del campo.
        /// </summary>
        public override byte Length => 2;

        /// <summary>
        /// Restituisce l'offset del bit per la decodifica.
        /// </summary>
        public override byte BitOffset => _bitOffset;

        /// <summary>
        /// Restituisce il codice del campo.
        /// </summary>
        public override byte Number => (byte)FieldsNumbers.VPerRev;

        /// <summary>
        /// Restituisce la modalità di accesso al campo.
        /// </summary>
        public override Bases.PermissionTypes Permissions => Bases.PermissionTypes.Read | Bases.PermissionTypes.Write;

        #region Proprietà della classe 'VPerRev'.

        /// <summary>
        /// Decodifica i bytes passati come parametro nel valore del campo specificato.
        /// </summary>
        /// <param name="data">Lista dei bytes da decodificare.</param>
        /// <returns>Restituisce un oggetto che rappresenta il valore decodificato.</returns>
        protected override VPerRevValues OnDecode(byte[] data)
        {
            // At least one byte is required because the two-bit value is taken from the first byte
            // only.
            if (data.Length == 0) throw new ArgumentOutOfRangeException(nameof(data));

            // Shifts the byte right by the bit offset and keeps the two lowest bits, giving 0 to
            // 3. Example: with offset 4, byte 0b0010_0000 gives 2. Bits outside this pair belong
            // to other data and are dropped.
            return (VPerRevValues)(byte)((data[0] >> _bitOffset) & 0b11);
        }

        /// <summary>
        /// Codifica il valore del campo specificato nei bytes corrispondenti senza effettuare controlli dei valori passati come parametro.
        /// </summary>
        /// <param name="value">Valore da codificare.</param>
        /// <returns>Restituisce una lista di bytes.</returns>
        protected override byte[] OnEncode(VPerRevValues value) => new[] { (byte)(((byte)value & 0b11) << _bitOffset) };

        #endregion

        /// <summary>
        /// Valida il valore vontenuto nel campo.
        /// </summary>
        /// <param name="value"></param>
        protected override void ValidateOnEncode(VPerRevValues value)
        {
            // Only 0 to 3 fit in the two bits of the field; larger values are rejected before the
            // mask in OnEncode could silently truncate them.
            if ((byte)value > 3) throw new ArgumentOutOfRangeException(nameof(value));

            // The base validation still runs after the range check.
            base.ValidateOnEncode(value);
        }

        /// <summary>
        /// Restituisce il moltiplicatore corrispondente al valore del campo (potenza di 10).
        /// </summary>
        public decimal Multiplier => MathExtensions.PowerOf10((byte)Value);

        #endregion

        #region Campi privati della classe 'VPerRev'.

        /// <summary>
        /// Position of the two-bit value inside the shared byte; set once in the constructor and
        /// used by both decode and encode so they stay symmetric.
        /// </summary>
        private readonly byte _bitOffset;

        #endregion
    }
}
