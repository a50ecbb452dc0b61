using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.EncodedData;

namespace AT.Communication.Protocols.Frames
{
    /// <summary>
    /// Reprezentuje pojedyncz¹ ramkê - wykorzystywan¹ przez <see cref="SimpleFrameListener{TFrame,TCommandEnum,TStatusEnum}"/>
    /// stanowi¹ca kompletn¹ ramkê. Wykorzystywana w ramkach
    /// </summary>
    public abstract class FrameBase : EncodedDataBase
    {
        /// <summary>
        /// Nag³ówek tej klasy. W ramce jest to pierwsza czêœæ (oprócz te¿ ew. statusu) przed komend¹ i danymi. Zawiera
        /// internie informacje o tym jaka to komenda i dla jakie kana³y
        /// </summary>
        public CommandDataBase CommandData { get; protected set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor wymagany przez refleksje (nie chcaæ stracic jednolitego przetwarzania komend - unikamy tworzenia tablicy Type)
        /// mimo tego wszystkie komendy musz¹ udostêpniaæ konstruktor publiczny, czego komenda nie potrzebuje
        /// </summary>
        protected FrameBase()
        {
        }

 

        #endregion Konstruktory
    }
}
