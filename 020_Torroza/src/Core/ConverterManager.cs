/*
 * Holds the program's one converter as Current, together with whether it is available. Initilize
 * opens it on a thread-pool thread and reports through InitializeCompleted. SetConverter closes
 * and reopens it on the caller's thread. The actual open and close are partial methods implemented
 * in the Device part, and every open or close ends by setting IsConverterAvaible.
 */
using System;
using System.Threading;

namespace Torroza.Core.Managers
{
    public delegate void ConverterManagerEventHandler(ConverterManager manager);

    /// <summary>The radio converter chosen in the settings, on the serial port chosen there.</summary>
    public partial class ConverterManager : IDisposable
    {
        public static readonly ConverterManager Current = new ConverterManager();

        private bool _isConverterAvaible;

        public event ConverterManagerEventHandler InitializeCompleted;
        public event ConverterManagerEventHandler IsConverterAvaibleChanged;
        public event ConverterManagerEventHandler ConverterSetCompleted;

        public bool IsConverterAvaible
        {
            get { return _isConverterAvaible; }
            private set
            {
                // The change event fires only on a real change, so closing and reopening a working
                // converter raises it twice, first false and then true.
                if (_isConverterAvaible == value)
                    return;
                _isConverterAvaible = value;
                if (IsConverterAvaibleChanged != null)
                    IsConverterAvaibleChanged(this);
            }
        }

        public void Initilize()
        {
            // The open can wait seconds for the converter, so it runs on a pool thread, and
            // InitializeCompleted handlers run on that thread too.
            ThreadPool.QueueUserWorkItem(args =>
            {
                try
                {
                    Open();
                }
                catch (Exception exception)
                {
                    // An exception is logged, IsConverterAvaible keeps its previous value, and
                    // InitializeCompleted is still raised.
                    LogManager.Current.ErrorLoger.Write(exception);
                }
                if (InitializeCompleted != null)
                    InitializeCompleted(this);
            });
        }

        /// <summary>Closes the converter and opens the one the settings now name.</summary>
        public void SetConverter()
        {
            // Unlike Initilize, nothing catches here: an exception from Open reaches the caller
            // and ConverterSetCompleted is not raised.
            Close();
            Open();
            if (ConverterSetCompleted != null)
                ConverterSetCompleted(this);
        }

        public void Dispose()
        {
            Close();
        }

        partial void OpenConverter(ref bool opened);
        partial void CloseConverter();

        private void Open()
        {
            bool opened = false;
            // If the partial method had no implementation, the call would be removed and opened
            // would stay false.
            OpenConverter(ref opened);
            IsConverterAvaible = opened;
        }

        private void Close()
        {
            CloseConverter();
            IsConverterAvaible = false;
        }
    }
}
