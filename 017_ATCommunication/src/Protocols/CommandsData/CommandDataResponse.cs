using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.CommandsData
{
    /// <summary>
    /// Klasa ambazowa dla odpowiedzi wysy³anej z wzmacniacza do Executora
    /// </summary>
    /// <typeparam name="TCommandCode">
    /// Klasa musi byæ structur¹, a nie klas¹.
    /// </typeparam>
    /// <typeparam name="TStatusCode">
    /// Klasa musi byæ structur¹, a nie klas¹.
    /// </typeparam>
    public abstract class CommandDataResponse<TCommandCode, TStatusCode> : CommandDataBase
        where TCommandCode : struct, IComparable, IFormattable
        where TStatusCode : struct, IComparable, IFormattable
    {

        /// <summary>
        /// Gets kod komendy.
        /// </summary>
        public abstract TCommandCode Code { get; }


        /// <summary>
        /// Gets or protected internal sets kod statusu.
        /// </summary>
        public TStatusCode StatusCode { get; protected internal set; }

        /// <summary>
        /// Reprezentcja obiektu jako ci¹g znaków
        /// </summary>
        /// <returns>Reprezentcja obiektu jako ci¹g znaków</returns>
        public override string ToString()
        {
            // Shows only the command code. The status code is left out.
            return String.Format("Command: {0}", Code);
        }

        #region CommandDataBase Overrides

        /// <summary>
        /// Gets a value indicating binary encoded frame is a request.
        /// </summary>
        public override bool IsRequest
        {
            get
            {
                // Frame.OnEncode relies on this value to pick the response type check.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating binary encoded frame is a response to a request.
        /// </summary>
        public override bool IsResponse
        {
            get
            {
                return true;
            }
        }
        #endregion CommandDataBase Overrides

        #region EncodedData Overrides

        /// <summary>
        /// The base encoding is empty. StatusCode is not written here, so a subclass must place it
        /// in its own bytes.
        /// </summary>
        protected override byte[] OnEncode()
        {
            return ArrayExtension.Empty;
        }

        /// <summary>
        /// Input is ignored here. Subclasses that carry a status or data must read it themselves.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            // nothing
        }
        #endregion EncodedData Overrides
    }
}
