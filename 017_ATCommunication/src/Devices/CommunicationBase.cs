/*
 * Connects a data source to a derived class. The constructor subscribes to the source's
 * data-received event and forwards each incoming byte array to OnDataRecived. SendData passes
 * outgoing bytes back to the same source. After disposal, SendData throws.
 */
using System;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices
{
  public abstract class CommunicationBase : DisposableBase
  {
    protected CommunicationBase(IDataSource dataSource)
    {
      if (dataSource == null)
        throw new ArgumentNullException("dataSource");
      
      _dataSource = dataSource;
      _dataSource.OnDataReceived += dataSource_OnDataReceived;
    }

    private void dataSource_OnDataReceived(IDataSource source, byte[] dataReceived)
    {
      OnDataRecived(dataReceived);
    }

    protected override void OnDisposing()
    {
      if (_dataSource != null)
      {
        // Unsubscribing stops the source from calling into the disposed object and from keeping it
        // reachable.
        _dataSource.OnDataReceived -= dataSource_OnDataReceived;
        _dataSource = null;
      }
    }
    
    protected abstract void OnDataRecived(byte[] dataReceived);
    
    protected virtual void SendData(byte[] dataToSend)
    {
      if (_dataSource == null)
        throw new Exception("Data source not set!");
      
      if(dataToSend == null)
        throw new ArgumentNullException("dataToSend");

      _dataSource.SendData(dataToSend);
    }
    
    private IDataSource _dataSource;
  }
}
