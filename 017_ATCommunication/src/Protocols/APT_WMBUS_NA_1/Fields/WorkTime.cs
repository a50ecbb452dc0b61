using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// <para>Work time expressed in minutes</para>
    /// </summary>
    public class WorkTime : Bases.FieldBaseT<uint>
    {
        /// <summary>
        /// The field number is supplied by the caller, so one class serves several field codes; the
        /// constructor is internal so only this assembly chooses the number.
        /// </summary>
        internal WorkTime(FieldsNumbers number) { Number = (byte)number; }

        #region Metodi della classe 'FieldBaseT'.

        /// <summary>
        /// Restituisce la lunghezza del campo.
        /// </summary>
        public override byte Length => 24;

        /// <summary>
        /// Restituisce il codice del campo.
        /// </summary>
        public override byte Number { get; }

        /// <summary>
        /// Restituisce la modalità di accesso al campo.
        /// </summary>
        public override Bases.PermissionTypes Permissions => Bases.PermissionTypes.Read;

        /// <summary>
        /// <para>Decodifica i bytes passati come parametro nel valore del campo specificato.</para>
        /// </summary>
        /// <param name="data">Lista dei bytes da decodificare.</param>
        /// <returns>Restituisce un oggetto che rappresenta il valore decodificato.</returns>
        protected override uint OnDecode(byte[] data)
        {
            if (data.Length < 3) throw new ArgumentOutOfRangeException(nameof(data));

            // Reads three bytes (24 bits) into a uint, so decoded values range from 0 to 16777215.
            return data.ToUInt32(0, 3, true);
        }

        /// <summary>
        /// <para>Codifica il valore del campo specificato nei bytes corrispondenti senza effettuare controlli dei valori passati come parametro.</para>
        /// </summary>
        /// <param name="value">Valore da codificare.</param>
        /// <returns>Restituisce una lista di bytes.</returns>
        protected override byte[] OnEncode(uint value) => ((int)value).GetBytes(3, true);

        #endregion
    }
}
