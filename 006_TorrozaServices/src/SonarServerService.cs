/*
 * Signs a user in to a licence server over REST and tracks whether map access and remote terminal
 * access are granted. Authenticate posts the credentials and keeps the returned token, and
 * GetMapAccess and GetRemoteTerminalAccess then send that token to fetch each flag. All state
 * lives in static fields, so every instance shares one session. Each change is saved: the
 * credentials go to the system credential store, and the app name plus the three replies go to an
 * encrypted access.bin. Initialize reads these back to sign in again at startup.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using CredentialManagement;
using Torroza.Models.Models.SonarServer;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using RestSharp;

namespace Torroza.Services {
    public class SonarServerService
        : ISonarServerService {
        /// <summary>
        /// The address is read from settings on every access rather than cached, so a changed
        /// server address applies to the next request.
        /// </summary>
        private static string _authenticateServerUrl => (string)Torroza.Assets.Settings.SettingsManager.LoadSetting(Torroza.Assets.Settings.Types.LicenceServerAddress);
        private static readonly string _authenticateSubPath    = "/api/api-token-auth/";
        /// <summary>
        /// SetCredentials and GetCredentials use this as the target name under which the saved
        /// credential is stored and found.
        /// </summary>
        private static readonly string _credentialManagementSecret = "f9221ed8-aa78-41eb-b876-cc02226e1b70";

        private readonly IEncryptionService _encryptionService;

        /// <summary>
        /// These are static, so every instance shares them. Authenticate clears them first, and
        /// clears the token reply again on failure.
        /// </summary>
        private static AuthenticateResponse _authenticateResponse;
        private static GetMapAccessResponse _getMapAccessResponse;
        private static GetRemoteTerminalAccessResponse _getRemoteTerminalAccessResponse;

        private static string _email;
        private static string _password;
        private static string _appName;
        private static bool _rememberMe;

        public SonarServerService(IEncryptionService encryptionService) {
            _encryptionService = encryptionService;
        }
        
        public event EventHandler LicenseChanged;
        public bool MapAccessGranted {
            // Both flags report false unless a token reply is present and the matching access
            // reply says true. For example, right after Authenticate and before GetMapAccess runs,
            // this is false because Authenticate cleared the map reply.
            get => _authenticateResponse != null ? _getMapAccessResponse?.map_access ?? false : false;
        }
        public bool RemoteTerminalAccessGranted {
            get => _authenticateResponse != null ? _getRemoteTerminalAccessResponse?.remote_terminal_access ?? false : false;
        }

        public string Email {
            get => _email;
        }

        /// <summary>
        /// LoadData always fills email, password and remember-me from the credential store, but it
        /// returns true only if access.bin exists, and only then are sign-in and both access checks
        /// repeated. Any exception from Authenticate propagates and skips the two checks.
        /// </summary>
        public void Initialize() {
            if (LoadData()) {
                Authenticate(_email, _password, _appName, _rememberMe);
                GetMapAccess();
                GetRemoteTerminalAccess();
            }
        }

        /// <summary>
        /// When rememberMe is false the credential is still saved, with a null username and
        /// password and the description "0", so the flag is recorded but the login is not.
        /// </summary>
        public void SetCredentials(string userName, string password, bool rememberMe) {
            var credential = new Credential {
                Target = _credentialManagementSecret,
                Description = rememberMe ? "1" : "0",
                Username = rememberMe ? userName : null,
                Password = rememberMe ? password : null,
                PersistanceType = PersistanceType.LocalComputer
            };
            credential.Save();
        }

        public Tuple<string, string, bool> GetCredentials() {
            var credential = new Credential {
                Target = _credentialManagementSecret
            };

            credential.Load();
            // The description field stores the remember-me flag as "1" or "0"; any other value
            // reads as false.
            return new Tuple<string, string, bool>(credential.Username, credential.Password, credential.Description == "1");
        }

        /// <summary>
        /// This runs after a successful Authenticate and after each access fetch. The tuple order
        /// here must match the type that LoadData deserializes.
        /// </summary>
        private void SaveData() {
            SetCredentials(_email, _password, _rememberMe);
            
            var plainText = JsonConvert.SerializeObject(new Tuple<string, AuthenticateResponse, GetMapAccessResponse, GetRemoteTerminalAccessResponse>(_appName, _authenticateResponse, _getMapAccessResponse, _getRemoteTerminalAccessResponse));
            // The key and IV must be built the same way as in LoadData, or the saved file cannot
            // be decrypted.
            var encrypted = _encryptionService.EncryptStringToBytes_Aes(plainText, new byte[16], new byte[16]);
            File.WriteAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "access.bin"), encrypted);
        }

        private bool LoadData() {
            var tup = GetCredentials();

            _email = tup.Item1;
            _password = tup.Item2;
            _rememberMe = tup.Item3;

            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "access.bin");
            // Without access.bin the credentials are still loaded, but returning false tells
            // Initialize not to sign in.
            if (!File.Exists(path)) {
                return false;
            }

            var encrypted = File.ReadAllBytes(path);
            var decrypted = _encryptionService.DecryptStringFromBytes_Aes(encrypted, new byte[16], new byte[16]);
            var tup2 = JsonConvert.DeserializeObject<Tuple<string, AuthenticateResponse, GetMapAccessResponse, GetRemoteTerminalAccessResponse>>(decrypted);

            _appName = tup2.Item1;
            _authenticateResponse = tup2.Item2;
            _getMapAccessResponse = tup2.Item3;
            _getRemoteTerminalAccessResponse = tup2.Item4;
            return true;
        }
        
        /// <summary>
        /// A prior successful Authenticate is required. The token is read before the try block, so
        /// with no token reply this throws a NullReferenceException, which surfaces when the caller
        /// takes the result.
        /// </summary>
        private static async Task<IRestResponse> RunRequest(Method method, string relativeUri, object parameter = null) {
            // This completes immediately, so the rest of the method runs synchronously and returns
            // an already completed task.
            await Task.CompletedTask;
            var client = new RestClient(_authenticateServerUrl);
            var token = _authenticateResponse.token;
            var request = new RestRequest(relativeUri, method).AddHeader("Authorization", "Token " + token);
            if (parameter != null) {
                var json = JsonConvert.SerializeObject(
                    parameter,
                    new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        Culture = CultureInfo.InvariantCulture,
                        PreserveReferencesHandling = PreserveReferencesHandling.Objects
                    }
                );
                request.AddParameter("application/json", json, ParameterType.RequestBody);
            }
            // Non-success statuses, including 401, become exceptions that the catch below turns
            // into a BadRequest response carrying the exception in ErrorException, so callers get
            // a response instead of an exception from this block.
            try {
                var response = client.ExecuteAsync(request).GetAwaiter().GetResult();
                if (!response.IsSuccessful) {
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                        throw new UnauthorizedAccessException();
                    throw new ApplicationException(response.ErrorMessage);
                }

                return response;
            } catch(Exception ex) {
                Console.WriteLine(ex);
                return new RestResponse { ErrorMessage = "Błąd połączenia z serwerem", StatusCode = HttpStatusCode.BadRequest, ErrorException = ex };
            }
        }


        /// <summary>
        /// All session state is cleared first, so a failed attempt never leaves an earlier session
        /// in place. On success the inputs are stored, saved and announced through LicenseChanged.
        /// On any failure LicenseChanged also fires and the exception is rethrown, with the token
        /// reply set back to null.
        /// </summary>
        public void Authenticate(string email, string password, string appName, bool rememberMe) {
            try {
                _email = null;
                _password = null;
                _appName = null;
                _authenticateResponse = null;
                _getMapAccessResponse = null;
                _getRemoteTerminalAccessResponse = null;
                _rememberMe = false;

                var client = new RestClient(_authenticateServerUrl);
                var request = new RestRequest(_authenticateSubPath, Method.POST).AddHeader("Content-Type", "application/json");
                // Null inputs are dropped from the body by NullValueHandling.Ignore, which happens
                // when Initialize passes credentials that were stored without remember-me.
                var json = JsonConvert.SerializeObject(
                    new {
                        username = email,
                        password = password,
                        app_name = appName
                    },
                    new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        Culture = CultureInfo.InvariantCulture,
                        PreserveReferencesHandling = PreserveReferencesHandling.Objects
                    }
                );
                request.AddParameter("application/json", json, ParameterType.RequestBody);
                var response = client.ExecuteAsync<AuthenticateResponse>(request).GetAwaiter().GetResult();
                if (response == null)
                    throw new ApplicationException("result");
                // Any status other than 200, such as 400 or 401, is reported as an invalid email
                // or password.
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new UnauthorizedAccessException("EmailOrPasswordInvalid");
                if (response.Data == null)
                    throw new UnauthorizedAccessException("EmailOrPasswordInvalid");

                _authenticateResponse = response.Data;
                // A reply without a token is treated as expired, and the catch below then clears
                // the stored reply.
                if (_authenticateResponse.token == null)
                    throw new SecurityTokenExpiredException();

                _email = email;
                _password = password;
                _appName = appName;
                _rememberMe = rememberMe;

                // The new login is saved before handlers are notified. Both access replies are
                // still null at this point, so handlers see both flags as false until the access
                // fetches run.
                SaveData();
                LicenseChanged?.Invoke(this, EventArgs.Empty);
            } catch (Exception){
                _authenticateResponse = null;
                LicenseChanged?.Invoke(this, EventArgs.Empty);
                throw;
            }
        }

        public bool GetMapAccess() {
            // RunRequest turns failures into a BadRequest response instead of throwing, so the
            // content parsed below may come from a failed request.
            var response = RunRequest(Method.GET, "/api/map_access/").GetAwaiter().GetResult();
            if (response == null)
                throw new System.Data.NoNullAllowedException("response");

            _getMapAccessResponse = JsonConvert.DeserializeObject<GetMapAccessResponse>(response.Content);
            LicenseChanged?.Invoke(this, EventArgs.Empty);
            // Here the event fires before the reply is saved, the reverse of the order in
            // Authenticate.
            SaveData();
            // Returns false when the content parses to null.
            return _getMapAccessResponse?.map_access ?? false;
        }

        public bool GetRemoteTerminalAccess() {
            // Follows the same flow as GetMapAccess against the remote terminal endpoint, updating
            // only its own reply and flag.
            var response = RunRequest(Method.GET, "/api/remote_terminal_access/").GetAwaiter().GetResult();
            if (response == null)
                throw new System.Data.NoNullAllowedException("response");

            _getRemoteTerminalAccessResponse = JsonConvert.DeserializeObject<GetRemoteTerminalAccessResponse>(response.Content);
            LicenseChanged?.Invoke(this, EventArgs.Empty);
            SaveData();
            return _getRemoteTerminalAccessResponse?.remote_terminal_access ?? false;
        }
    }
}
