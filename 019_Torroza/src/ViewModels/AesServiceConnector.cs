/*
 * Logs a user into an authorization SOAP service, then fetches device AES keys from a second
 * service, all on a BackgroundWorker. Connect stores the credentials in fields, starts the worker
 * and raises IsBusy. Worker_DoWork reads those fields, logs in, and uses the returned session id
 * to request the key list. It leaves either the result or an error text behind.
 * Worker_RunWorkerCompleted then raises IsBusy again and fires either OnWebserviceDataLoaded with
 * the keys or OnConnectorError with the message.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;
using Torroza.PeltaTro;
using Torroza.CalmeTec;
using Torroza.Assets.Languages;

namespace Torroza.ViewModels
{
    public class AesServiceConnector : INotifyPropertyChanged, IDisposable
    {
        #region Members

        /// <summary>
        /// The single worker allows only one connect at a time; RunWorkerAsync throws
        /// InvalidOperationException if it is called while the worker is busy.
        /// </summary>
        private readonly BackgroundWorker _worker;

        /// <summary>
        /// Set by Connect before the worker starts, then read on the worker thread.
        /// </summary>
        private string _userName;
        private string _password;

        /// <summary>
        /// Written by DoWork's catch block and read in the completed handler once Cancelled is
        /// true.
        /// </summary>
        private string _errorText;

        #endregion

        #region Properties

        public bool IsBusy
        {
            // Reads the worker's live state, so listeners learn of changes only through the
            // PropertyChanged raises at start and finish.
            get { return _worker != null && _worker.IsBusy; }
        }

        #endregion

        #region Events and delegates

        public delegate void WebserviceDataLoadedArgs(AesKeyWithDeviceData[] aesKeys);
        public event WebserviceDataLoadedArgs OnWebserviceDataLoaded;

        public delegate void ErrorEventArgs(string error);
        public event ErrorEventArgs OnConnectorError;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public AesServiceConnector()
        {
            _worker = new BackgroundWorker();
            _worker.DoWork += Worker_DoWork;
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Background work completed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork sets e.Cancel on any failure, and reading e.Result after a cancel throws, so
            // the error path returns before the result is touched.
            if (e.Cancelled)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsBusy"));
                OnConnectorError?.Invoke(_errorText);
                return;
            }

            // The cast holds because DoWork stores a DeviceAesKeyListResult only on the success
            // path, which is the only way to reach here.
            var aesKeys = ((DeviceAesKeyListResult)e.Result).Keys;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsBusy"));
            OnWebserviceDataLoaded?.Invoke(aesKeys);
        }

        /// <summary>
        /// Background work event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Cancel = false;
            var authServiceClient = new AuthServiceClient();
            var aesKeyServiceClient = new PeltaTroSoapClient();

            try
            {
                // The Crc input is the UTF-8 bytes of the username joined to the password,
                // transformed by EncryptBytes and then MD5-hashed below.
                var sourceBytes = EncryptBytes(Encoding.UTF8.GetBytes(_userName + _password));
                
                var binding = new System.ServiceModel.BasicHttpBinding() { MaxBufferSize = Int32.MaxValue, MaxReceivedMessageSize = Int32.MaxValue };
                // Transport security is switched on only for https endpoints; http keeps the
                // binding's default mode.
                if (authServiceClient.Endpoint.Address.Uri.Scheme == Uri.UriSchemeHttps)
                    binding.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;

                authServiceClient.Endpoint.Binding = binding;
                var updateDate = new DateTime(1990, 1, 1);
                //LoginByUserName
                var loginServiceResult = authServiceClient.LoginByUserName(new SecuredWebServiceHeader
                {
                    Username = _userName,
                    Password = _password,
                    Crc = MD5.Create().ComputeHash(sourceBytes)
                });

                if (loginServiceResult.Identity.HasValue)
                {
                    // Reuses the login binding, so both calls share the same size limits and
                    // security mode.
                    aesKeyServiceClient.Endpoint.Binding = binding;
                    var guid = loginServiceResult.Identity.Value;
                    // The session Guid's string form is transformed and hashed the same way as the
                    // credentials to produce the session Crc.
                    var bytes = EncryptBytes(Encoding.UTF8.GetBytes(guid.ToString()));
                    var keyResult = aesKeyServiceClient.GetDeviceAesKeyList(new PeltaTro.SoapSessionCredentials()
                    {
                        SessionId = guid,
                        Crc = MD5.Create().ComputeHash(bytes)
                    }, updateDate);

                    // When the service returns several errors, only the first message is reported.
                    if (keyResult.Errors != null && keyResult.Errors.Length > 0)
                    {
                        throw new ApplicationException(keyResult.Errors[0].Message);
                    }

                    e.Result = keyResult;
                }
                else
                {
                    if (loginServiceResult.Errors != null && loginServiceResult.Errors.Length > 0)
                    {
                        // The service's error message is used as a lookup key into the current
                        // language resources.
                        throw new ApplicationException(LanguageManager.Current.GetString(loginServiceResult.Errors[0].Message));
                    }

                    throw new ApplicationException("Authorization service error");
                }
            }
            catch (Exception ex)
            {
                // Catching every exception, network faults included, routes all failures to the
                // Cancelled path with this text.
                _errorText = ex.Message;
                e.Cancel = true;
            }
            finally
            {
                // Runs on both success and failure, so both clients created above are always
                // closed.
                authServiceClient.Close();
                aesKeyServiceClient.Close();
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Connecting to server
        /// </summary>
        /// <param name="userName">Username</param>
        /// <param name="password">Password</param>
        /// <param name="updateDate"></param>
        public void Connect(string userName, string password, DateTimeOffset updateDate)
        {
            // Null and empty values are both rejected before any field changes or work starts.
            if(string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("Username cannot be null");
            }

            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("Password cannot be null");
            }

            _userName = userName;
            _password = password;

            // Raising after the start makes IsBusy read true for listeners.
            _worker.RunWorkerAsync();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Parses hex byte pairs into a fixed 16-byte array, skipping spaces before each pair.
        /// Unused slots stay zero and a final lone character is ignored. For example, "0A 1F" gives
        /// 0x0A and 0x1F followed by 14 zeros. The input must hold at most 16 pairs, or the
        /// indexing fails.
        /// </summary>
        public static byte[] GetBytesFromString(string tempString)
        {
            var str = tempString;
            var destBytes = new byte[16];

            var i = 0;
            while (str.Length > 0)
            {
                while (str.Length > 0 && str[0] == ' ')
                {
                    str = str.Substring(1);
                }
                if (str.Length > 1)
                {
                    destBytes[i++] = Convert.ToByte(Convert.ToUInt32(str.Substring(0, 2), 16));
                    str = str.Substring(2);
                }
                else
                {
                    break;
                }
            }
            return destBytes;
        }

        /// <summary>
        /// Overwrites each byte in place with (b + 10) % 7 and returns the same array, so every
        /// output byte falls between 0 and 6. For example, 'A' (65) becomes 75 % 7 = 5.
        /// </summary>
        private static byte[] EncryptBytes(byte[] inputBytes)
        {
            if (inputBytes == null)
            {
                throw new ArgumentNullException("inputBytes");
            }

            for (var i = 0; i < inputBytes.Length; i++)
            {
                inputBytes[i] = (byte)((inputBytes[i] + 10) % 7);
            }
            return inputBytes;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Detaches both worker handlers before disposing the worker, then drops the
        /// PropertyChanged and OnWebserviceDataLoaded subscribers.
        /// </summary>
        public void Dispose()
        {
            if (_worker != null)
            {
                _worker.DoWork -= Worker_DoWork;
                _worker.RunWorkerCompleted -= Worker_RunWorkerCompleted;
                _worker.Dispose();
                PropertyChanged = null;
                OnWebserviceDataLoaded = null;
            }
        }

        #endregion

    }
}
