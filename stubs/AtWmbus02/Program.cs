// Stand-in for the AT-WMBUS-02 radio converter (a device on the handheld's serial port): it opens a
// pseudo-terminal and answers AT_Wmbus_02's BT1 commands on it - status, AFC offset get/set, AES key,
// break and wM-Bus listening (relaying the telegrams queued in Telegrams while listening, each in a Net0 frame). Each
// request is [code][data][CRC16]; the converter acknowledges with code|0x80, then answers
// [code|0x80][data][CRC16] where the command asks for an answer. Where it may, it links its terminal /dev/pts/N as
// /dev/ttyUSB<N>, the name a serial converter gets here, so that the program's list of serial ports shows it.
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;
using Apt.Utils.Checksum;
using Apt.Utils.Conversion;

namespace AtWmbus02
{
    public class Converter : IDisposable
    {
        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc")] private static extern int grantpt(int fd);
        [DllImport("libc")] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc")] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] private static extern int tcsetattr(int fd, int actions, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] private static extern int read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc")] private static extern int poll(int[] fds, uint count, int timeout);
        [DllImport("libc")] private static extern int symlink(string target, string path);
        [DllImport("libc")] private static extern int unlink(string path);
        [DllImport("libc")] private static extern int readlink(string path, byte[] buffer, IntPtr size);

        private readonly int _master;
        private volatile bool _stopped;
        private byte[] _buffer = new byte[0];
        private string _link;
        private DateTime _relayFrom;

        public string PortName { get; private set; }
        public byte Hw = 2, Sw = 5;
        public float Voltage = 3.6f, Temperature = 21.5f;
        public short AfcOffset;
        public byte[] AesKey = new byte[16];
        public bool IsListening { get; private set; }
        public readonly ConcurrentQueue<byte[]> Telegrams = new ConcurrentQueue<byte[]>();

        public Converter()
        {
            _master = posix_openpt(2 | 0x100); // O_RDWR | O_NOCTTY
            if (_master < 0 || grantpt(_master) != 0 || unlockpt(_master) != 0)
                throw new InvalidOperationException("No pseudo-terminal");
            var termios = new byte[256];
            tcgetattr(_master, termios);
            cfmakeraw(termios);
            tcsetattr(_master, 0, termios);
            PortName = Marshal.PtrToStringAnsi(ptsname(_master));
            // /dev/pts/N is linked as /dev/ttyUSB<N>; a link left there by an earlier stand-in gives way.
            var link = "/dev/ttyUSB" + PortName.Substring(PortName.LastIndexOf('/') + 1);
            if (readlink(link, new byte[256], (IntPtr)256) > 0)
                unlink(link);
            if (symlink(PortName, link) == 0)
                _link = PortName = link;
            new Thread(Run) { IsBackground = true }.Start();
        }

        private void Run()
        {
            var data = new byte[256];
            while (!_stopped)
            {
                var fds = new[] { _master, 1, 0 }; // pollfd: fd, events POLLIN, revents
                if (poll(fds, 1, 100) > 0 && (fds[1] >> 16 & 1) == 1)
                {
                    int count = read(_master, data, (IntPtr)data.Length);
                    if (count > 0)
                        Received(data, count);
                }
                byte[] telegram;
                if (IsListening && DateTime.UtcNow >= _relayFrom && Telegrams.TryDequeue(out telegram))
                    Send(Net0(Join(new byte[] { 0xC0, 0, 0, 0xB0 }, telegram)));
            }
        }

        private void Received(byte[] data, int count)
        {
            var buffer = new byte[_buffer.Length + count];
            _buffer.CopyTo(buffer, 0);
            Array.Copy(data, 0, buffer, _buffer.Length, count);
            _buffer = buffer;
            var crc = new Crc16();
            for (int length = 3; length <= _buffer.Length; length++)
                if (crc.CheckCrc(_buffer, 0, length))
                {
                    var request = new byte[length - 3];
                    Array.Copy(_buffer, 1, request, 0, request.Length);
                    byte code = _buffer[0];
                    _buffer = new byte[0];
                    Answer(code, request);
                    return;
                }
        }

        private void Answer(byte code, byte[] request)
        {
            byte answer = (byte)(code | 0x80);
            Send(new[] { answer });
            switch (code)
            {
                case 0x00: // break all
                    IsListening = false;
                    break;
                case 0x08: // status
                    SendFrame(Join(new[] { answer, Hw, Sw }, BitConverter.GetBytes(Voltage), BitConverter.GetBytes(Temperature)));
                    break;
                case 0x0D: // get AFC offset
                    SendFrame(Join(new[] { answer }, AfcOffset.GetBytes(true)));
                    break;
                case 0x0E: // set AFC offset: three zero bytes, then the offset
                    AfcOffset = request.ToInt16(3, true);
                    break;
                case 0x0F: // set AES key: three zero bytes, then the key
                    Array.Copy(request, 3, AesKey, 0, 16);
                    SendFrame(new[] { answer });
                    break;
                case 0x40: // listen wM-Bus; a telegram is heard over the air some time after, not with the acknowledge
                    _relayFrom = DateTime.UtcNow.AddMilliseconds(500);
                    IsListening = true;
                    break;
            }
        }

        private static byte[] Join(params byte[][] parts)
        {
            int length = 0;
            foreach (var part in parts) length += part.Length;
            var result = new byte[length];
            length = 0;
            foreach (var part in parts) { part.CopyTo(result, length); length += part.Length; }
            return result;
        }

        // A listen answer goes in a Net0 frame: STX, the data with STX/ETX/DLE sent as DLE and the byte | 0x80, ETX.
        private static byte[] Net0(byte[] data)
        {
            var frame = new System.Collections.Generic.List<byte> { 0x02 };
            foreach (var b in data)
                if (b == 0x02 || b == 0x03 || b == 0x10) { frame.Add(0x10); frame.Add((byte)(b | 0x80)); }
                else frame.Add(b);
            frame.Add(0x03);
            return frame.ToArray();
        }

        private void SendFrame(byte[] frame)
        {
            Send(new Crc16().AppendCrc(frame));
        }

        private void Send(byte[] data)
        {
            write(_master, data, (IntPtr)data.Length);
        }

        public void Dispose()
        {
            _stopped = true;
            Thread.Sleep(200);
            close(_master);
            if (_link != null)
                unlink(_link);
        }

        public static void Main(string[] args)
        {
            var converter = new Converter();
            // The telegrams to relay: a file named on the command line, hex, one a line.
            if (args.Length > 0)
                foreach (var line in System.IO.File.ReadAllLines(args[0]))
                    if (line.Trim().Length > 0)
                        converter.Telegrams.Enqueue(line.Trim().ParseBytes());
            Console.WriteLine(converter.PortName);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
