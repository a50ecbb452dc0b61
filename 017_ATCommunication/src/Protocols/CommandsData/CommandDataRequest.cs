using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.CommandsData
{
    /// <summary>
    /// Klasa bazowa dla reprezentacji poleceñ wysy³anych do Executora (np. stêpienie wzmacniacza, nastawy
    /// alarmów, odczyt odpowiedzi)
    /// </summary>
    /// <typeparam name="TCommandCode">
    /// Enum musi byæ struktur¹, a nie klas¹.
    /// </typeparam>
    public abstract class CommandDataRequest<TCommandCode> : CommandDataBase
        where TCommandCode : struct, IComparable, IFormattable
    {
        /// <summary>
        /// Gets kod komendy.
        /// </summary>
        public abstract TCommandCode Code { get; }

        /// <summary>
        /// Reprezentcja obiektu jako ci¹g znaków
        /// </summary>
        /// <returns>Reprezentcja obiektu jako ci¹g znaków</returns>
        public override string ToString()
        {
            // Shows only the command code, never the payload.
            return String.Format("Command: {0}", Code);
        }

        #region EncodedData Overrides

        /// <summary>
        /// This default suits requests without a payload: input is ignored. Requests that carry
        /// data must override both OnDecode and OnEncode.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            // nothing
        }

        /// <summary>
        /// An empty array rather than null, so a request without a payload still encodes with no
        /// error.
        /// </summary>
        protected override byte[] OnEncode()
        {
            return ArrayExtension.Empty;
        }
        #endregion EncodedData Overrides

        #region IEncodable Overrides

        /// <summary>
        /// Gets a value indicating whether binary encoded frame is a request.
        /// </summary>
        public override bool IsRequest
        {
            get
            {
                // Frame.OnEncode relies on this value to pick the request type check.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether binary encoded frame is a response to a request.
        /// </summary>
        public override bool IsResponse
        {
            get
            {
                return false;
            }
        }
        #endregion IEncodable Overrides
    }
}
