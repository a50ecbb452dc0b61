using System;

namespace AT.Communication.Protocols.Frames
{
    /// <summary>
    /// Odpowiedzialna za przechowywanie argumentów zdarzenia - informuj¹ce o ramki o danym typie
    /// </summary>
    /// <typeparam name="TFrame">Typ ramki</typeparam>
    public class FrameEventArgs<TFrame> : EventArgs
        where TFrame : FrameBase
    {
        /// <summary>
        /// Gets a value indicating what frame raised this event.
        /// </summary>
        public TFrame Frame { get; private set; }

        /// <summary>
        /// Inicjalizuje now¹ instancjê <see cref="FrameEventArgs{TFrame}"/>
        /// </summary>
        /// <param name="frame">Ramka powoduj¹ca tworzenie tej instancji</param>
        public FrameEventArgs(TFrame frame)
        {
            // The frame is stored as given. Null is not rejected, so handlers should not assume a
            // value.
            Frame = frame;
        }
    }
}
