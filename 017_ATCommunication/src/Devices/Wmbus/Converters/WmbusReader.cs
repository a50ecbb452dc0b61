/*
 * Turns raw bytes from a data source into decoded BT1 frames for subscribers. Start subscribes to
 * the data source and Stop unsubscribes, both toggling IsBusy; received chunks go to a Net0
 * ReaderNew, which reassembles complete frames and raises FrameRecived. Only frames whose command
 * code is the wM-Bus listen command are decoded with the crypto engine, and frames that decode
 * with errors are dropped. Disposing unhooks the data source, disposes the Net0 reader and clears
 * subscribers.
 */
using System;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.BT1;
using AT.Communication.Protocols.BT1.Commands;
using AT.Communication.Protocols.BT1.Commands.Answers;
using AT.Communication.Protocols.Net0;
using Apt.Utils.Conversion;
using AT.Prototypes;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Converters
{
    public class WmbusReader: Apt.Utils.DisposableBase
    {
        IDataSource _dataSource;

        private readonly CryptoEngineBase _cryptoEngine;
        
        public WmbusReader(CryptoEngineBase cryptoEngine, IDataSource dataSource)
            : base()
        {
            if( cryptoEngine == null)throw new ArgumentNullException("cryptoEngine");
            if(dataSource == null) throw new ArgumentNullException("dataSource");

            _dataSource = dataSource;
            _cryptoEngine = cryptoEngine;

            _net0Reader = new ReaderNew();
            _net0Reader.FrameRecived += _net0Reader_FrameRecived;
        }

        public bool IsBusy { get; private set; }

        public event WmbusFrameReceivedEventHandler FrameReceived;
        
        public void Start()
        {
            // Once disposed, Start does nothing and IsBusy stays false.
            if(IsDisposed)return;
            IsBusy = true;
            _dataSource.OnDataReceived += _dataSource_OnDataReceived;
        }

        public void Stop()
        {
            // IsBusy is cleared even after disposal; only the unsubscribe is skipped.
            IsBusy = false;
            if(IsDisposed)return;
            _dataSource.OnDataReceived -= _dataSource_OnDataReceived;
        }

        private void _dataSource_OnDataReceived(IDataSource source, byte[] dataReceived)
        {
            if(IsDisposed)return;
            _net0Reader.OnDataReceived(dataReceived);
        }

        
        private ReaderNew _net0Reader;
        
        /// <summary>
        /// Wywoływana po poprawnym odebraniu ramki.
        /// </summary>
        private void _net0Reader_FrameRecived(byte[] frame)
        {
            // The first byte holds the command code; any other command is ignored before
            // decryption is attempted.
            if (CommandField.GetCommandCode(frame[0]) != CommandCode.PsionCmdListienWmbus) return;

            // A null or erroneous result raises nothing, so subscribers see only successfully
            // decoded frames.
            var resultFrame = Protocols.BT1.Frame.Find(_cryptoEngine, frame);
            if (resultFrame == null || resultFrame.HasError) return;

            var method = FrameReceived;
            if(method != null)
                method(resultFrame);
        }
        
        protected override void OnDisposing()
        {
            IsBusy = false;
            if (_dataSource != null)
            {
                // Unsubscribing before dropping the reference stops further chunks from reaching a
                // disposed Net0 reader.
                _dataSource.OnDataReceived -= _dataSource_OnDataReceived;
                _dataSource = null;
            }
            if (_net0Reader != null)
            {
                _net0Reader.Dispose();
                _net0Reader = null;
            }
            FrameReceived = null;
        }

    }

}
