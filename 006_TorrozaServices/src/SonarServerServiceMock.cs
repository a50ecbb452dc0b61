/*
 * Stands in for the licence server without any network calls. One fixed email and password pair is
 * accepted, granting map access and never remote terminal access. Email, password and app name
 * live in static fields shared by every instance and are saved as an encrypted JSON tuple in
 * access.bin, which Initialize reads back to sign in again.
 */
using System;
using System.IO;
using Torroza.Models.Models.SonarServer;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using RestSharp;

namespace Torroza.Services {
    public class SonarServerServiceMock : ISonarServerService {
        private static bool _mapAccessGranted;
        private static bool _remoteTerminalAccessGranted;

        private static string _email;

        public event EventHandler LicenseChanged;

        private static string _password;
        private static string _appName;
        private readonly IEncryptionService _encryptionService;

        public bool MapAccessGranted {
            get => _mapAccessGranted;
        }

        public string Email {
            get => _email;
        }

        public bool RemoteTerminalAccessGranted {
            get => _remoteTerminalAccessGranted;
        }

        public SonarServerServiceMock(IEncryptionService encryptionService) {
            _encryptionService = encryptionService;
        }

        public void Initialize() {
            // Remember-me is always passed as true and the stored values are reused as they are,
            // so a stored pair that no longer matches makes Authenticate throw out of Initialize.
            if (LoadData()) {
                Authenticate(_email, _password, _appName, true);
            }
        }

        /// <summary>
        /// rememberMe is ignored. The credentials are always written to access.bin, together with
        /// whatever app name is already in memory.
        /// </summary>
        public void SetCredentials(string userName, string password, bool rememberMe) {
            _email = userName;
            _password = password;
            SaveData();
        }

        public Tuple<string, string, bool> GetCredentials() {
            LoadData();
            // The remember-me flag is always reported as true. If access.bin is missing, the
            // values already in memory are returned unchanged.
            return new Tuple<string, string, bool>(_email, _password, true);
        }

        private void SaveData() {
            // The tuple order of email, password and app name must match the order in which
            // LoadData reads the items back.
            var plainText = JsonConvert.SerializeObject(new Tuple<string, string, string>(_email, _password, _appName));
            var encrypted = _encryptionService.EncryptStringToBytes_Aes(plainText, new byte[16], new byte[16]);
            File.WriteAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "access.bin"), encrypted);
        }

        private bool LoadData() {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "access.bin");
            if (!File.Exists(path)) {
                return false;
            }

            var encrypted = File.ReadAllBytes(path);
            var decrypted = _encryptionService.DecryptStringFromBytes_Aes(encrypted, new byte[16], new byte[16]);
            var tup = JsonConvert.DeserializeObject<Tuple<string, string, string>>(decrypted);

            _email = tup.Item1;
            _password = tup.Item2;
            _appName = tup.Item3;

            return true;
        }

        public void Authenticate(string email, string password, string appName, bool rememberMe) {
            // Clearing first means a rejected attempt leaves no signed-in user. On rejection the
            // flags are reset and the exception is thrown before SaveData or LicenseChanged run,
            // so access.bin keeps its previous contents.
            _email = null;
            _password = null;
            _appName = null;
            if (email == "demo.user@mock.example" && password == "1234") {
                _mapAccessGranted = true;
                _remoteTerminalAccessGranted = false;
            }
            else {
                _mapAccessGranted = false;
                _remoteTerminalAccessGranted = false;

                throw new UnauthorizedAccessException("EmailOrPasswordInvalid");
            }

            _email = email;
            _password = password;
            _appName = appName;

            SaveData();

            LicenseChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool GetMapAccess() {
            return MapAccessGranted;
        }

        public bool GetRemoteTerminalAccess() {
            return RemoteTerminalAccessGranted;
        }
    }
}
