using AT.Communication.Protocols.EncodedData;

namespace AT.Communication.Protocols.CommandsData
{
    /// <summary>
    /// Nag³ówek ramki (oddzielnie bity - on nie wiesza³by siê na zwyk³ym booleanie, ale oddzielnie pe³ni³by rolê jak boolean), dalej ewentualna komenda
    /// i dalsze dane
    /// </summary>
    public abstract class CommandDataBase : EncodedDataBase
    {
        /// <summary>
        /// Gets a value indicating whether and binary encoded frame is a request.
        /// </summary>
        public abstract bool IsRequest { get; }

        /// <summary>
        /// Gets a value indicating whether and binary encoded frame is a response to a request.
        /// </summary>
        public abstract bool IsResponse { get; }

        #region Constructors

        /// <summary>
        /// Konstruktor wymagany przez refleksje (nie chcaæ stracic jednolitego przetwarzania komend - unikamy tworzenia tablicy Type)
        /// mimo tego wszystkie komendy musz¹ udostêpniaæ konstruktor publiczny, czego komenda nie potrzebuje
        /// </summary>
        protected CommandDataBase()
        {
        }
        #endregion Constructors
    }
}
