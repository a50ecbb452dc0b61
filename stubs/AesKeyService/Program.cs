// Stand-in for the AES-key web service (PeltaTro) and its login service (CalmeTec AuthService) that the desktop
// program's AES keys import calls: SOAP 1.1 over HttpListener on 127.0.0.1. It keeps users and their devices' AES
// keys, signs a user in by name and password (LoginByUserName, checking the header's Crc as the client makes it)
// and hands a signed-in session the user's keys changed since a date (GetDeviceAesKeyList).
// Run: AesKeyService.exe [port, 8731] [file: lines "user password" or "user deviceTypeId serialNumber hexKey"].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace AesKeyService
{
    public class DeviceKey
    {
        public int? DeviceTypeId;
        public string SerialNumber;
        public byte[] Value;
        public DateTime Modified = DateTime.Now;
    }

    public class AesKeyServer : IDisposable
    {
        private readonly Dictionary<string, string> _passwords = new Dictionary<string, string>();
        private readonly Dictionary<string, List<DeviceKey>> _keys = new Dictionary<string, List<DeviceKey>>();
        private readonly Dictionary<Guid, string> _sessions = new Dictionary<Guid, string>();
        private HttpListener _listener;

        public void AddUser(string name, string password)
        {
            lock (this) { _passwords[name] = password; if (!_keys.ContainsKey(name)) _keys[name] = new List<DeviceKey>(); }
        }

        public void AddKey(string user, DeviceKey key)
        {
            lock (this) _keys[user].Add(key);
        }

        public void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(() =>
            {
                try { while (true) Answer(_listener.GetContext()); }
                catch (Exception) { } // The listener was stopped.
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => _listener?.Close();

        public static void Main(string[] args)
        {
            var server = new AesKeyServer();
            if (args.Length > 1)
                foreach (var f in File.ReadAllLines(args[1]).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
                    if (f.Length == 2) server.AddUser(f[0], f[1]);
                    else if (f.Length == 4) server.AddKey(f[0], new DeviceKey { DeviceTypeId = int.Parse(f[1]), SerialNumber = f[2], Value = Enumerable.Range(0, f[3].Length / 2).Select(i => Convert.ToByte(f[3].Substring(i * 2, 2), 16)).ToArray() });
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 8731);
            Console.WriteLine("AES key service on 127.0.0.1; Enter stops it.");
            Console.ReadLine();
            server.Dispose();
        }

        private void Answer(HttpListenerContext context)
        {
            var request = new XmlDocument();
            request.Load(context.Request.InputStream);
            var body = (XmlElement)request.SelectSingleNode("//*[local-name()='Body']/*");
            var ns = body.NamespaceURI;
            string result;
            lock (this)
                result = body.LocalName == "LoginByUserName" ? Login(request)
                    : body.LocalName == "GetDeviceAesKeyList" ? KeyList(request, body)
                    : Errors("UnknownOperation");
            var xml = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + body.LocalName + "Response xmlns=\"" + ns + "\"><"
                + body.LocalName + "Result>" + result + "</" + body.LocalName + "Result></" + body.LocalName + "Response></s:Body></s:Envelope>";
            var bytes = Encoding.UTF8.GetBytes(xml);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Login(XmlDocument request)
        {
            var user = Value(request, "Username");
            var password = Value(request, "Password");
            if (user == null || password == null || !_passwords.TryGetValue(user, out var known) || known != password)
                return Errors("WrongUserNameOrPassword");
            if (Value(request, "Crc") != Convert.ToBase64String(Crc(user + password)))
                return Errors("WrongCrc");
            var session = Guid.NewGuid();
            _sessions[session] = user;
            return "<Identity>" + session + "</Identity><AccessRight>FullAccess</AccessRight>";
        }

        private string KeyList(XmlDocument request, XmlElement body)
        {
            Guid.TryParse(Value(request, "SessionId"), out var session);
            if (!_sessions.TryGetValue(session, out var user) || Value(request, "Crc") != Convert.ToBase64String(Crc(session.ToString())))
                return Errors("SessionNotActive");
            var since = body.SelectSingleNode("*[local-name()='lastModificationDate']")?.InnerText;
            var from = string.IsNullOrEmpty(since) ? DateTime.MinValue : XmlConvert.ToDateTime(since, XmlDateTimeSerializationMode.Local);
            return "<Keys>" + string.Concat(_keys[user].Where(k => k.Modified >= from).Select(k => "<AesKeyWithDeviceData>"
                + (k.DeviceTypeId.HasValue ? "<DeviceType_Id>" + k.DeviceTypeId + "</DeviceType_Id>" : "")
                + "<SerialNumber>" + SecurityElement.Escape(k.SerialNumber) + "</SerialNumber><Value>" + Convert.ToBase64String(k.Value) + "</Value></AesKeyWithDeviceData>")) + "</Keys>";
        }

        private static string Errors(string message) => "<Errors><ServiceError><Message>" + message + "</Message></ServiceError></Errors>";

        private static string Value(XmlDocument request, string name) => request.SelectSingleNode("//*[local-name()='" + name + "']")?.InnerText;

        // The client's check sum: MD5 of the UTF-8 bytes, each turned into (b + 10) % 7.
        private static byte[] Crc(string text) => MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text).Select(b => (byte)((b + 10) % 7)).ToArray());
    }
}
