using System;
using System.IO.Ports;
using System.Threading;
using AT.Prototypes;
using Torroza.Core.Managers;

namespace Torroza.Core.Devices
{
    /// <summary>The converter's serial port as the byte stream 017's devices talk through.</summary>
    public class SerialPortDataSource : IDataSource, IDataLogger
    {
        private readonly SerialPort _port;
        private Thread _reader;

        public SerialPortDataSource(string portName, int baudRate)
        {
            _port = new SerialPort(portName, baudRate) { ReadTimeout = 100 };
        }

        public event DataReceivedEventHandler OnDataReceived;
        public event DataSentEventHandler OnDataSent;
        public event DataSourceExceptionEventHandler OnException;

        public IDataLogger DataLogger { get { return this; } }
        public bool IsOpen { get { return _port.IsOpen; } }
        public int WriteTimeout { get { return _port.WriteTimeout; } set { _port.WriteTimeout = value; } }
        public byte[] ReceivedBytes { get; private set; }
        public bool DtrEnable { get { return _port.DtrEnable; } set { _port.DtrEnable = value; } }
        public bool RtsEnable { get { return _port.RtsEnable; } set { _port.RtsEnable = value; } }

        public void Open()
        {
            _port.Open();
            BeginRead();
        }

        public void BeginRead()
        {
            if (_reader != null)
                return;
            _reader = new Thread(Read) { IsBackground = true };
            _reader.Start();
        }

        private void Read()
        {
            var buffer = new byte[256];
            while (_port.IsOpen)
            {
                try
                {
                    int count = _port.Read(buffer, 0, buffer.Length);
                    var data = new byte[count];
                    Array.Copy(buffer, data, count);
                    ReceivedBytes = data;
                    if (count > 0 && OnDataReceived != null)
                        OnDataReceived(this, data);
                }
                catch (TimeoutException)
                {
                }
                catch (Exception exception)
                {
                    if (_port.IsOpen && OnException != null)
                        OnException(exception);
                    Thread.Sleep(100);
                }
            }
            _reader = null;
        }

        public bool SendData(byte[] dataToSend)
        {
            try
            {
                _port.Write(dataToSend, 0, dataToSend.Length);
            }
            catch (Exception exception)
            {
                if (OnException != null)
                    OnException(exception);
                return false;
            }
            if (OnDataSent != null)
                OnDataSent(this, dataToSend);
            return true;
        }

        public void Close()
        {
            if (_port.IsOpen)
                _port.Close();
        }

        public void Dispose()
        {
            Close();
            _port.Dispose();
        }

        public void WriteLine(string format, bool addTimeStamp, params object[] parameters)
        {
            LogManager.Current.DataLoger.Write(string.Format(format, parameters));
        }

        public void WriteLine(string msg)
        {
            LogManager.Current.DataLoger.Write(msg);
        }

        public void WriteLine(System.Collections.Generic.KeyValuePair<string, string> fileNameAndMsg)
        {
            LogManager.Current.DataLoger.Write(fileNameAndMsg.Value);
        }
    }
}
