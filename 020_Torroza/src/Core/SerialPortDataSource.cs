/*
 * Gives the communication devices a byte stream over a serial port. It works either through
 * SerialPort or, for a port that resolves to a pseudo-terminal, through libc open, poll, read,
 * write and close on a raw descriptor. The constructor picks the mode once: a null _port means
 * terminal mode, with _terminal as the descriptor. Open applies the settings, opens the port and
 * starts a single background reader thread, which raises OnDataReceived for each chunk until
 * IsOpen turns false. SendData writes synchronously and raises OnDataSent or OnException. Close
 * stops the reader before it releases the descriptor.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;
using AT.Prototypes;
using Torroza.Core.Managers;

namespace Torroza.Core.Devices
{
    /// <summary>
    /// The converter's serial port as the byte stream the communication devices talk through. A port
    /// whose path resolves to a pseudo-terminal (/dev/pts/N), directly or through a link, has no modem
    /// lines for SerialPort to set on opening, so it is read and written as a plain terminal.
    /// </summary>
    public class SerialPortDataSource : IDataSource, IDataLogger
    {
        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc")] private static extern int poll(int[] fds, uint count, int timeout);
        [DllImport("libc")] private static extern int read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc")] private static extern IntPtr realpath(string path, byte[] resolved);

        private readonly string _portName;
        private readonly SerialPort _port;
        private int _terminal = -1;
        private Thread _reader;

        public SerialPortDataSource(string portName, int baudRate)
        {
            _portName = portName;
            // 4096 bytes matches PATH_MAX on Linux, the size realpath expects for its output
            // buffer.
            var path = new byte[4096];
            // On Windows, or when the path cannot be resolved, the port stays a SerialPort. The
            // resolved name keeps trailing zero bytes, which StartsWith does not look at.
            if (Path.DirectorySeparatorChar != '/' || realpath(portName, path) == IntPtr.Zero || !System.Text.Encoding.ASCII.GetString(path).StartsWith("/dev/pts/"))
                _port = new SerialPort(portName, baudRate) { ReadTimeout = 100 };
        }

        public event DataReceivedEventHandler OnDataReceived;
        public event DataSentEventHandler OnDataSent;
        public event DataSourceExceptionEventHandler OnException;

        public IDataLogger DataLogger { get { return this; } }
        public bool IsOpen { get { return _port != null ? _port.IsOpen : _terminal >= 0; } }
        public int WriteTimeout { get; set; }
        public byte[] ReceivedBytes { get; private set; }
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }

        public void Open()
        {
            if (_port != null)
            {
                // A WriteTimeout of zero or less means writes never time out. DtrEnable and
                // RtsEnable take effect only in this branch; the terminal mode ignores them.
                _port.WriteTimeout = WriteTimeout > 0 ? WriteTimeout : SerialPort.InfiniteTimeout;
                _port.DtrEnable = DtrEnable;
                _port.RtsEnable = RtsEnable;
                _port.Open();
            }
            else if ((_terminal = open(_portName, 2 | 0x100)) < 0) // O_RDWR | O_NOCTTY
                throw new IOException("Cannot open " + _portName);
            BeginRead();
        }

        public void BeginRead()
        {
            // At most one reader thread runs at a time. Close clears _reader so that a later Open
            // starts a fresh one.
            if (_reader != null)
                return;
            _reader = new Thread(Read) { IsBackground = true };
            _reader.Start();
        }

        private int Read(byte[] buffer)
        {
            if (_port != null)
                return _port.Read(buffer, 0, buffer.Length);
            var fds = new[] { _terminal, 1, 0 }; // pollfd: fd, POLLIN, revents
            // Waits at most 100 ms, so the reader loop rechecks IsOpen often. A timeout or a poll
            // error returns zero, and the loop skips it.
            if (poll(fds, 1, 100) <= 0)
                return 0;
            int count = read(_terminal, buffer, (IntPtr)buffer.Length);
            if (count <= 0) // ready but nothing to read: the terminal was closed
                throw new IOException("Cannot read " + _portName);
            return count;
        }

        private void Read()
        {
            var buffer = new byte[256];
            while (IsOpen)
            {
                try
                {
                    int count = Read(buffer);
                    if (count <= 0)
                        continue;
                    // The buffer is reused on the next pass, so each chunk is copied first. The
                    // copy goes to ReceivedBytes and to the handlers, which run on the reader
                    // thread.
                    var data = new byte[count];
                    Array.Copy(buffer, data, count);
                    ReceivedBytes = data;
                    if (OnDataReceived != null)
                        OnDataReceived(this, data);
                }
                catch (TimeoutException)
                {
                }
                catch (Exception exception)
                {
                    // Errors that arrive after Close come from the port going away and are not
                    // reported. The pause keeps a failing port from spinning the loop.
                    if (IsOpen && OnException != null)
                        OnException(exception);
                    Thread.Sleep(100);
                }
            }
        }

        public bool SendData(byte[] dataToSend)
        {
            try
            {
                if (_port != null)
                    _port.Write(dataToSend, 0, dataToSend.Length);
                else if (write(_terminal, dataToSend, (IntPtr)dataToSend.Length) != dataToSend.Length)
                    throw new IOException("Cannot write " + _portName);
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
            // The terminal is marked closed first, so the reader loop sees IsOpen false and exits
            // within one poll timeout. The descriptor is closed only after waiting up to a second
            // for the reader. The join is skipped when Close runs on the reader thread itself, for
            // example from an event handler, since the thread would otherwise wait on itself.
            int terminal = _terminal;
            _terminal = -1;
            if (_port != null && _port.IsOpen)
                _port.Close();
            if (_reader != null && _reader != Thread.CurrentThread)
                _reader.Join(1000);
            _reader = null;
            if (terminal >= 0)
                close(terminal);
        }

        public void Dispose()
        {
            Close();
            if (_port != null)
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
