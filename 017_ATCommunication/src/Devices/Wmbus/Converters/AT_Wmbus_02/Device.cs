/*
 * Drives an AT_Wmbus_02 converter over a data source. Each BT1 command request becomes a Frame
 * inside a Transaction that reports first a confirmation and then completion. Only one transaction
 * runs at a time, except a break-all command, which cancels the others when it completes.
 * Confirmation and completion hooks decide, by command code, whether the lazily created
 * WmbusReader is started or stopped, and the reader's frames are re-raised as FrameReceived.
 * Derived converters change behaviour by overriding these hooks, the supported device list and the
 * SaveReadT2 overloads, which throw here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.BT1;
using AT.Communication.Protocols.BT1.Commands;
using AT.Communication.Protocols.BT1.Commands.Answers;
using AT.Communication.Protocols.BT1.Commands.Data;
using AT.Communication.Protocols.BT1.Commands.Requests;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using Apt.Utils;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;
using PsionCmdStatus = AT.Communication.Protocols.BT1.Commands.Requests.PsionCmdStatus;
using PsionCmdSaveReadRegCfg = AT.Communication.Protocols.BT1.Commands.Requests.PsionCmdSaveReadRegCfg;
using PsionCmdListienWmbus = AT.Communication.Protocols.BT1.Commands.Requests.PsionCmdListienWmbus;
using PsionCmdSetAesKey = AT.Communication.Protocols.BT1.Commands.Requests.PsionCmdSetAesKey;

namespace AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02
{
    public class Device : CommunicationDeviceBase<Frame, CommandDataRequest, Transaction,
        TransactionCompletedArgs>, IConverterBt1,IDisposable
    {
        #region Fields
        /// <summary>
        /// Shared with every Transaction and with the WmbusReader built by this device; the
        /// constructor rejects null.
        /// </summary>
        private readonly CryptoEngineBase _cryptoEngine;
        private WmbusReader _wmbusReader;
        /// <summary>
        /// Null means DefaultConfirmationTimeout is used; see ConfirmationTimeout.
        /// </summary>
        private TimeSpan? _confirmationTimeout;
        #endregion
        #region Properties
        /// <summary>
        /// Returns a new settings object on each call (9600 baud, 8 data bits, no parity). Because
        /// it is static, a port can be configured before any Device exists.
        /// </summary>
        public static SerialPortSettings SerialPortSettings
        {
            get
            {
                return new SerialPortSettings { BaudRate = 9600, DataBits = 8, Parity = false, StopBits = StopBits.None };
            }
        }

        public TimeSpan DefaultConfirmationTimeout
        {
            get
            {
                return TimeSpan.FromMilliseconds(2000);
            }
        }
        /// <summary>
        /// Never returns null: assigning null restores the 2000 ms default, so the .Value reads in
        /// this class do not throw.
        /// </summary>
        public TimeSpan? ConfirmationTimeout
        {
            get
            {
                if (!_confirmationTimeout.HasValue)
                {
                    return DefaultConfirmationTimeout;
                }
                return _confirmationTimeout;
            }
            set
            {
                _confirmationTimeout = value;
            }
        }

        /// <summary>
        /// The confirmation timeout plus one second, 3000 ms with the default. It is the overall
        /// timeout for short converter commands such as status, break-all and AFC, while register
        /// commands use Timeout.
        /// </summary>
        protected new TimeSpan ConverterCommandTimeout
        {
            get
            {
                return ConfirmationTimeout.Value.Add(TimeSpan.FromMilliseconds(1000));
            }
        }

        /// <summary>
        /// The getter casts base.Model, so base.Model must hold an AtWmbus02 value; the constructor
        /// stores AtWmbus02.Basic.
        /// </summary>
        public new AtWmbus02 Model
        {
            get
            {
                return (AtWmbus02)base.Model;
            }
            set
            {
                base.Model = value;
            }
        }

        public override Types Type
        {
            get
            {
                return Types.AtWmbus02;
            }
        }

        /// <summary>
        /// Created on first read, so reading IsListening or IsBusy is enough to build the reader;
        /// OnDisposing sets it back to null.
        /// </summary>
        private WmbusReader WmbusReader
        {
            get
            {
                return _wmbusReader ?? (_wmbusReader = CreateWmbusReader());
            }
            set
            {
                _wmbusReader = value;
            }
        }

        public AtWmbus02[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus02>.GetAvailableValues().ToArray();
        }
        #endregion

        #region Constructors
        public Device(CryptoEngineBase cryptoEngine, IDataSource dataSource, TimeSpan timeout)
        {
            if (cryptoEngine == null)
            {
                throw new ArgumentNullException("cryptoEngine");
            }
            _cryptoEngine = cryptoEngine;

            // Stores AtWmbus02.Basic in the base Model even for derived devices, which hide Model
            // with their own fixed value.
            Model = AtWmbus02.Basic;

            // With the default 2000 ms the write timeout is min(5000, 2000 − 250) = 1750 ms. It is
            // computed only once, here, so changing ConfirmationTimeout later does not update it.
            var dataSourceWriteTimeout = Math.Min(5000.0, ConfirmationTimeout.Value.TotalMilliseconds - 250.0);
            dataSource.WriteTimeout = (int)dataSourceWriteTimeout; // this timeout must be smaller than ConfirmationTimeout timeot
            Initialize(dataSource, timeout);

        }

        #endregion

        #region Events
        public event WmbusFrameReceivedEventHandler FrameReceived;
        #endregion

        #region Private & protected methods
        private WmbusReader CreateWmbusReader()
        {
            var wmbusReader = new WmbusReader(_cryptoEngine, DataSource);
            // FrameReceived is checked for each frame, so subscribers added after the reader
            // exists still get frames. Once OnDisposing clears the event, nothing is raised.
            wmbusReader.FrameReceived += frame =>
            {
                if (FrameReceived != null)
                {
                    FrameReceived(frame);
                }
            };
            return wmbusReader;
        }

        /// <summary>
        /// Allows one transaction at a time, and a break-all request is the only one admitted while
        /// others are active, so it can cancel them. For example, with a listen request active, a
        /// status request is refused here but PsionCmdBreakAll is allowed.
        /// </summary>
        protected override bool CanRunNextRequest(CommandDataRequest requestToRun, List<Transaction> currentlyActiveTransactions)
        {
            if (currentlyActiveTransactions.Count == 0)
            {
                return true;
            }

            if (requestToRun.Code == CommandCode.PsionCmdBreakAll)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps the request in a BT1 Frame and gives the Transaction two limits:
        /// ConfirmationTimeout for the acknowledgement and timeout for the whole exchange. The
        /// confirmation event is wired here, so every transaction feeds
        /// OnConfirmationTransactionCompleted.
        /// </summary>
        protected override Transaction GetTransaction(CommandDataRequest request, TimeSpan timeout)
        {
            var frame = new Frame(request);
            var transaction = new Transaction(_cryptoEngine, frame, ConfirmationTimeout.Value, timeout, DataSource);
            transaction.ConfirmationTransactionCompleted += _transaction_ConfirmationTransactionCompleted;
            return transaction;
        }

        void _transaction_ConfirmationTransactionCompleted(object sender, ConfirmationCompletedArgs<Frame> args)
        {
            OnConfirmationTransactionCompleted(args);
        }

        /// <summary>
        /// Passes through to OnBeforeConfirmationCompleted, the hook that derived devices override.
        /// </summary>
        protected virtual void OnConfirmationTransactionCompleted(ConfirmationCompletedArgs<Frame> args)
        {
            OnBeforeConfirmationCompleted(args);
        }

        /// <summary>
        /// Acts only on a successful confirmation of a request that has a command field; a failed
        /// confirmation leaves listening as it is. The three listen or save-read codes start the
        /// reader as soon as the converter acknowledges them. Any other acknowledged command stops
        /// it, so a status request confirmed while listening ends listening.
        /// </summary>
        protected virtual void OnBeforeConfirmationCompleted(ConfirmationCompletedArgs<Frame> args)
        {            
            if (args.CompletedSuccesful && (args.Request != null && args.Request.CommandField != null))
            {
                switch (args.Request.CommandField.CommandCode)
                {
                    case CommandCode.PsionCmdListienCfgFrames:
                    case CommandCode.PsionCmdSaveReadRegT2:
                    case CommandCode.PsionCmdSaveReadRegCfg:
                        IsListening = true;
                        break;
                    default:
                        IsListening = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Runs on full completion rather than on confirmation, and only when the transaction
        /// completed successfully with a command field; codes not listed leave state as it is.
        /// </summary>
        protected virtual void OnBeforeTrasactionCompleted(TransactionCompletedArgs args)
        {
            if (args.CompletedSuccesful && (args.Request != null && args.Request.CommandField != null))
            {
                switch (args.Request.CommandField.CommandCode)
                {
                    // PsionCmdListienWmbus starts the reader only after the whole command
                    // completes, unlike the save-read codes, which start it on confirmation.
                    case CommandCode.PsionCmdListienWmbus:
                        IsListening = true;
                        break;
                    // Undoes the 1.7 factor applied by SetAfcOffset by editing the answer in
                    // place, so a reply of 17 is reported as 10. The cast expects the response
                    // data to be the PsionCmdGetAfcOffset answer type.
                    case CommandCode.PsionCmdGetAfcOffset:
                        ((AT.Communication.Protocols.BT1.Commands.Answers.PsionCmdGetAfcOffset)args.Response.CommandData).Afc /= 1.7m;
                        break;
                    // Cancels every transaction in the list under TransactionSync, looping over a
                    // copy before clearing the list, then stops the reader.
                    case CommandCode.PsionCmdBreakAll:
                        lock (TransactionSync)
                        {
                            foreach (var transaction in Transactions.ToArray())
                            {
                                transaction.Cancel(true);
                            }
                            Transactions.Clear();
                        }
                        IsListening = false;
                        break;

                }
            }

        }

        /// <summary>
        /// The hook runs before the base handling, so the AFC conversion, the cancellations and the
        /// listening state are already applied when the base code runs.
        /// </summary>
        protected override void OnTransactionCompleted(TransactionCompletedArgs args)
        {
            OnBeforeTrasactionCompleted(args);
            base.OnTransactionCompleted(args);
        }

        /// <summary>
        /// Disposes the reader and drops all FrameReceived subscribers before the base disposal.
        /// </summary>
        protected override void OnDisposing()
        {
            if (WmbusReader != null)
            {
                WmbusReader.Dispose();
                WmbusReader = null;
            }
            FrameReceived = null;
            base.OnDisposing();

        }
        #endregion

        #region Public methods
        /// <summary>
        /// Convenience overload that converts whole seconds to a TimeSpan.
        /// </summary>
        public void RunRequest(CommandDataRequest request, int seconds)
        {
            RunRequest(request, TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Commands handled by the converter itself use ConverterCommandTimeout; commands that
        /// reach a terminal device use Timeout.
        /// </summary>
        public void ReadStatus()
        {
            RunRequest(new PsionCmdStatus(), ConverterCommandTimeout);
        }

        public void BreakAll()
        {
            RunRequest(new PsionCmdBreakAll(), ConverterCommandTimeout);
        }

        /// <summary>
        /// Accepts only devices with Full configuration security and targets the span of their
        /// SupportedSw values, from the smallest to the largest.
        /// </summary>
        public void ReadRegistersCfg(TerminalDeviceBase device, uint pin, byte[] deviceData)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            if (device.ConfigurationSecurity != TypeOfConfigurationSecurity.Full)
            {
                throw new NotSupportedException(String.Format("Configuration security {0} is not supported", device.ConfigurationSecurity));
            }
            var minMaxSw = device.SupportedSw.FindMinAndMax();
            ReadRegistersCfg(minMaxSw.Min, minMaxSw.Max, device.Hw, device.AField, pin, deviceData);
        }

        /// <summary>
        /// Same checks as ReadRegistersCfg, but sends the write-register instruction.
        /// </summary>
        public void WriteRegistersCfg(TerminalDeviceBase device, uint pin, byte[] deviceData)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            if (device.ConfigurationSecurity != TypeOfConfigurationSecurity.Full)
            {
                throw new NotSupportedException(String.Format("Configuration security {0} is not supported", device.ConfigurationSecurity));
            }
            var minMaxSw = device.SupportedSw.FindMinAndMax();
            WriteRegistersCfg(minMaxSw.Min, minMaxSw.Max, device.Hw, device.AField, pin, deviceData);
        }

        /// <summary>
        /// Same checks, and no device data is sent with this instruction.
        /// </summary>
        public void ResetErrorsCfg(TerminalDeviceBase device, uint pin)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            if (device.ConfigurationSecurity != TypeOfConfigurationSecurity.Full)
            {
                throw new NotSupportedException(String.Format("Configuration security {0} is not supported", device.ConfigurationSecurity));
            }
            var minMaxSw = device.SupportedSw.FindMinAndMax();
            ResetErrorsCfg(minMaxSw.Min, minMaxSw.Max, device.Hw, device.AField, pin);
        }

        /// <summary>
        /// Each of these builds one PsionCmdSaveReadRegCfg whose instruction code selects read,
        /// write or reset; a successful confirmation of that command starts listening.
        /// </summary>
        public void ReadRegistersCfg(byte swFrom, byte swTo, byte hw, byte[] aField, uint pin, byte[] deviceData)
        {
            RunRequest(new PsionCmdSaveReadRegCfg(DeviceInstructionCodes.ReadRegister, swFrom, swTo, hw, aField, pin, deviceData), Timeout);
        }

        public void WriteRegistersCfg(byte swFrom, byte swTo, byte hw, byte[] aField, uint pin, byte[] deviceData)
        {
            RunRequest(new PsionCmdSaveReadRegCfg(DeviceInstructionCodes.WriteRegister, swFrom, swTo, hw, aField, pin, deviceData), Timeout);
        }

        public void ResetErrorsCfg(byte swFrom, byte swTo, byte hw, byte[] aField, uint pin)
        {
            // An empty array, because resetting error flags carries no data.
            RunRequest(new PsionCmdSaveReadRegCfg(DeviceInstructionCodes.ResetErrorsFlags, swFrom, swTo, hw, aField, pin, ArrayExtension.Empty), Timeout);
        }

        public void StartListeningWmbus()
        {
            RunRequest(new PsionCmdListienWmbus(), ConverterCommandTimeout);
        }

        public void SetAesKey(byte[] aes)
        {
            RunRequest(new PsionCmdSetAesKey(aes), ConverterCommandTimeout);
        }

        /// <summary>
        /// Scales the value before sending, so 10 becomes 17; GetAfcOffset results are divided back
        /// on completion.
        /// </summary>
        public virtual void SetAfcOffset(decimal afc)
        {
            afc*= 1.7m;
            RunRequest(new PsionCmdSetAfcOffset(afc), ConverterCommandTimeout);
        }

        public void GetAfcOffset()
        {
            RunRequest(new AT.Communication.Protocols.BT1.Commands.Requests.PsionCmdGetAfcOffset(), ConverterCommandTimeout);
        }

        /// <summary>
        /// The four SaveReadT2 overloads throw NotSupportedException here; AT_Wmbus_02_1 overrides
        /// them.
        /// </summary>
        public virtual void SaveReadT2(TerminalDeviceBase device, bool sendNke,AT.Communication.Protocols.Wmbus.Frame wmbusFrame)
        {
            throw new NotSupportedException();
        }

        public virtual void SaveReadT2(TerminalDeviceBase device, AT.Communication.Protocols.Wmbus.Frame wmbusFrame)
        {
            throw new NotSupportedException();
        }

        public virtual void SaveReadT2(byte swFrom, byte swTo, EncryptionModes encryptionMode, bool sendNke, AT.Communication.Protocols.Wmbus.Frame wmbusFrame)
        {
            throw new NotSupportedException();
        }

        public virtual void SaveReadT2(byte swFrom, byte swTo, EncryptionModes encryptionMode, AT.Communication.Protocols.Wmbus.Frame wmbusFrame)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a new list on each call, so callers may modify it.
        /// </summary>
        public virtual List<Types> GetSupportedDevices()
        {
            return new List<Types> { Types.MasterAt_06, Types.MasterAt_13, Types.SlaveAt_06, Types.SlaveAt_09, Types.SlaveAt_13 };
        }

        /// <summary>
        /// False here; AT_Wmbus_02_1 overrides it to true.
        /// </summary>
        public virtual bool IsAesSupported
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Reflects the reader's IsBusy rather than a stored flag. The setter starts only an idle
        /// reader and stops only a busy one, so repeating an assignment changes nothing. After
        /// disposal, assigning true also stops the reader.
        /// </summary>
        public bool IsListening
        {
            get
            {
                return WmbusReader.IsBusy;
            }
            protected set
            {
                if (value && !IsDisposed)
                {
                    if (!IsListening)
                    {
                        WmbusReader.Start();
                    }
                }
                else
                {
                    if (IsListening)
                    {
                        WmbusReader.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// True while the reader is listening or while any transaction remains in Transactions.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                if (IsListening)
                {
                    return true;
                }
                lock (Transactions)
                {
                    return Transactions.Count > 0;
                }
            }
        }

        /// <summary>
        /// This converter exposes no Hw or Sw value; both throw NotSupportedException.
        /// </summary>
        public override byte Hw
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public override byte Sw
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
