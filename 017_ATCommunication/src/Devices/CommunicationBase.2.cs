/*
 * Connects a device-side handler to an IDataSource. The constructor subscribes to incoming data
 * and passes each chunk to the abstract OnDataRecived. SendData writes back through the same
 * source.
 */
using System;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices
{
    public abstract class CommunicationBase : DisposableBase
    {
        private IDataSource _dataSource;

        protected CommunicationBase(IDataSource dataSource)
        {
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }

            _dataSource = dataSource;
            // Subscribing here means OnDataRecived can be called as soon as the source raises
            // data, before any subclass constructor has finished.
            _dataSource.OnDataReceived += dataSource_OnDataReceived;
        }

        protected override void OnDisposing()
        {
            if (_dataSource != null)
            {
                _dataSource.OnDataReceived -= dataSource_OnDataReceived;
                // Clearing the field makes any later SendData call throw instead of writing to a
                // released source.
                _dataSource = null;
            }
        }

        private void dataSource_OnDataReceived(IDataSource source, byte[] dataReceived)
        {
            OnDataRecived(dataReceived);
        }

        protected abstract void OnDataRecived(byte[] dataReceived);

        protected virtual void SendData(byte[] dataToSend)
        {
            if (_dataSource == null)
            {
                throw new Exception("Data source not set!");
            }

            if (dataToSend == null)
            {
                throw new ArgumentNullException("dataToSend");
            }

            _dataSource.SendData(dataToSend);
        }
    }
}
