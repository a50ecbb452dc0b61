using System;

namespace AT.Communication.Protocols.EncodedData
{
    /// <summary>
    /// Klasa bazowa dla wszelkich danych z enkodowanych z protoko³ów komunikacyjnych. Dziedzicz¹
    /// zarówno ramki AT, zwyk³e komendy AT lub stare komend Danfoss
    /// </summary>
    public abstract class EncodedDataBase : IDisposable
    {
        /// <summary>
        /// Gets dane.
        /// </summary>
        public byte[] EncodedData { get; protected set; }

        /// <summary>
        /// Decode and Encode set this when they catch an error. Both clear it first, so it always
        /// describes the last call only.
        /// </summary>
        public Exception Exception { get; protected set; }

        //ustalony soft¹ dekodowania i na³o¿enia wartoœci
        protected abstract void OnDecode(byte[] encodedData);

        // ustalony soft¹ kodowania i wykorzystania zawartoœci obiektu EncodedData
        protected abstract byte[] OnEncode();

        /// <summary>
        /// Gets = true, gdy wyst¹pi³ b³¹d (np. w czasie inicjalizacji, sprawdzania poprawnoœci)
        /// </summary>
        public bool HasError
        {
            get { return Exception != null; }
        }

        /// <summary>
        /// Konstruktor wymagany przez refleksje (nie chcaæ stracic jednolitego przetwarzania komend - unikamy tworzenia tablicy Type)
        /// mimo tego wszystkie komendy musz¹ udostêpniaæ konstruktor publiczny, czego komenda nie potrzebuje
        /// </summary>
        protected EncodedDataBase()
        {
        }

        /// <summary>
        /// This decodes from the base constructor, so the derived OnDecode runs before the derived
        /// constructor body.
        /// </summary>
        protected EncodedDataBase(byte[] encodedData)
        {
            Decode(encodedData);
        }

        /// <summary>
        /// Dtor
        /// </summary>
        ~EncodedDataBase()
        {
            Dispose(false);
        }

 
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// This only drops the references to the data and the error. It is called from both Dispose
        /// and the finalizer.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            //czyscimy tablice

            EncodedData = null;
            Exception = null;
        }

          /// <summary>
        /// Dekoduje dane projektu z tablicy bajtów.
        /// </summary>
        /// <param name="encodedData">
        /// Tablica ze znakami, na której zostaną dekodowane dane projektu.
        /// </param>
        [System.Diagnostics.DebuggerStepThrough]
        public void Decode(byte[] encodedData)
        {
            // Errors never reach the caller. They are stored through OnExeceptionChanging and
            // reported by HasError. EncodedData keeps the input even when decoding fails.
            try {
                Exception = null;
                EncodedData = encodedData;
                OnDecode(encodedData);
            }
            catch (Exception ex)
            {
                OnExeceptionChanging(ex);
            }
        }

        protected virtual void OnExeceptionChanging(Exception exception)
        {
            Exception = exception;
        }

        /// <summary>
        /// Koduje dane projektu do tablicy bajtów.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public void Encode()
        {
            // If OnEncode throws, EncodedData keeps its previous value, because the assignment
            // happens only after OnEncode returns.
            try
            {
                Exception = null;
                EncodedData = OnEncode();
            }
            catch (Exception ex)
            {

                OnExeceptionChanging(ex);
            }
        }
    }
}
