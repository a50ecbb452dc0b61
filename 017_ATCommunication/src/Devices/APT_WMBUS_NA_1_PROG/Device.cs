/*
 * Drives a programming device over a data source by turning each public call into a single request
 * frame for the base communication device. Every Get/Set/Test method wraps one request object in a
 * Frame and calls RunRequest, passing through any byte, flag or mode argument. The timed
 * RunRequest overload logs the frame before handing it to the base. CanRunNextRequest allows
 * another request only while the transaction list is empty, so requests are sent one at a time.
 * Each transaction is built by GetTransaction with the ack timeout stored here, and its completion
 * is logged after the base has handled it.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests;
using AT.Models.Devices;
using AT.Prototypes;
using System;
using System.Linq;

namespace AT.Communication.Devices.APT_WMBUS_NA_1_PROG
{
    // ReSharper disable InconsistentNaming
    public class Device : CommunicationDeviceBase<Frame, Frame, Transaction, TransactionCompletedArgs>
    {
        /// <summary>
        /// Time allowed for the acknowledge frame. It is passed to every Transaction this device
        /// creates and is separate from the overall request timeout given to Initialize.
        /// </summary>
        readonly TimeSpan _ackTimeout;

        public IDataLogger Loger { get; private set; }

        public IDataSource SerialPort { get; private set; }

        /// <summary>
        /// Type and Hw are not available for this device. Reading either one throws
        /// NotSupportedException, so callers must not rely on them.
        /// </summary>
        public override Types Type => throw new NotSupportedException();

        public override byte Hw => throw new NotSupportedException();

        public override byte Sw { get; set; }

        /// <summary>
        /// The logger is read from serialPort before anything else, so serialPort must not be null.
        /// The ack timeout is stored before Initialize is called.
        /// </summary>
        public Device(IDataSource serialPort, TimeSpan timeout, TimeSpan ackTimeout)
        {
            _ackTimeout = ackTimeout;

            SerialPort = serialPort;
            Loger = serialPort.DataLogger;

            Initialize(serialPort, timeout);
        }

        /// <summary>
        /// Like the other parameterless Get/Set methods, this builds one fixed request and returns
        /// nothing itself. The outcome is reported through the completed transaction.
        /// </summary>
        public void GetAdcFast()
        {
            RunRequest(new Frame(new UmcAdcGetFastVshuntRequest()));
        }

        public void GetAdcSlow()
        {
            RunRequest(new Frame(new UmcAdcGetSlowVshuntRequest()));
        }

        public void GetFwVersion()
        {
            RunRequest(new Frame(new UgcReadFwVersionRequest()));
        }

        public void GetHighCurrent()
        {
            RunRequest(new Frame(new UmcMeasureHighCurrentRequest()));
        }

        public void GetHwVersion()
        {
            RunRequest(new Frame(new UgcReadHwVersionRequest()));
        }

        public void GetInaConfig()
        {
            RunRequest(new Frame(new UmcAdcReadInaConfigRequest()));
        }

        public void GetLowCurrent()
        {
            RunRequest(new Frame(new UmcMeasureLowCurrentRequest()));
        }

        public void GetLowCurrentOffset()
        {
            RunRequest(new Frame(new UmcReadLowCurrentOffset()));
        }

        public void GetSerialNumber()
        {
            RunRequest(new Frame(new UgcReadSerialNumberRequest()));
        }

        public void GetSignals()
        {
            RunRequest(new Frame(new UscSignalsRequest()));
        }

        public void GetSignature()
        {
            RunRequest(new Frame(new UgcReadSignatureRequest()));
        }

        public void GetTimFreq()
        {
            RunRequest(new Frame(new UmcTimGetFreqRequest()));
        }

        public void GetUscFlags()
        {
            RunRequest(new Frame(new UscPeripheralsFlagsRequest()));
        }

        public void GetUscTemperature()
        {
            RunRequest(new Frame(new UscTemperatureRequest()));
        }

        public void GetVccSwitchPos()
        {
            RunRequest(new Frame(new UmcPcbGetVccSwitchPosRequest()));
        }

        public void GetVref()
        {
            RunRequest(new Frame(new UmcAdcGetVrefRequest()));
        }

        public void GetXtalFreq()
        {
            RunRequest(new Frame(new UmcHseReadXtalFreqRequest()));
        }

        public void HallClear()
        {
            RunRequest(new Frame(new UscHallClearRequest()));
        }

        public void RestartRequest()
        {
            RunRequest(new Frame(new UgcRestartRequest()));
        }

        /// <summary>
        /// Writes the request frame's text to the logger when one is set, then passes the frame and
        /// timeout to the base unchanged.
        /// </summary>
        public override void RunRequest(Frame request, TimeSpan timeout)
        {
            if (Loger != null)
            {
                Loger.WriteLine(string.Concat("OnRun task ", request));
            }
            base.RunRequest(request, timeout);
        }

        /// <summary>
        /// The channel number goes straight into the request with no range check here.
        /// </summary>
        public void SetChannelOff(byte numberOfChannel)
        {
            RunRequest(new Frame(new UmcPwmSetChannelOffRequest(numberOfChannel)));
        }

        public void SetChannelOn(byte numberOfChannel)
        {
            RunRequest(new Frame(new UmcPwmSetChannelOnRequest(numberOfChannel)));
        }

        public void SetClock(bool on)
        {
            RunRequest(new Frame(new UscClockRequest(on)));
        }

        public void SetDuty(byte duty)
        {
            RunRequest(new Frame(new UmcPwmSetDutyRequest(duty)));
        }

        public void SetExtSwitchPos(byte vs4)
        {
            RunRequest(new Frame(new UmcPcbSetExtSwitchPosRequest(vs4)));
        }

        public void SetUmcSpiritOff()
        {
            RunRequest(new Frame(new UmcSpiritOffRequest()));
        }

        public void SetUmcSpiritOn()
        {
            RunRequest(new Frame(new UmcSpiritOnRequest()));
        }

        public void SetUscRadioPower(bool on)
        {
            RunRequest(new Frame(new UscRadioRequest(on)));
        }

        /// <summary>
        /// The three switch positions are forwarded in the order vs1, vs2, vs3.
        /// </summary>
        public void SetVccSwitchPos(byte vs1, byte vs2, byte vs3)
        {
            RunRequest(new Frame(new UmcPcbSetVccSwitchPosRequest(vs1, vs2, vs3)));
        }

        public void TestRadio(UscRadioTestRequest.Mode mode)
        {
            RunRequest(new Frame(new UscRadioTestRequest(mode)));
        }

        /// <summary>
        /// Returns true only for an empty list. While even one transaction remains, the answer is
        /// false, so at most one request is outstanding.
        /// </summary>
        protected override bool CanRunNextRequest(Frame request, System.Collections.Generic.List<Transaction> transactions)
        {
            return !transactions.Any();
        }

        /// <summary>
        /// Each transaction gets the request, its overall timeout, this device's ack timeout and
        /// the base DataSource.
        /// </summary>
        protected override Transaction GetTransaction(Frame request, TimeSpan timeout)
        {
            return new Transaction(request, timeout, _ackTimeout, DataSource);
        }

        /// <summary>
        /// The base handler runs first and the log line comes after. The line uses
        /// TransactionCompletedArgs.ToString, which gives for example "Acknowledge timeout" when no
        /// acknowledge arrived in time.
        /// </summary>
        protected override void OnTransactionCompleted(TransactionCompletedArgs args)
        {
            base.OnTransactionCompleted(args);
            if (Loger != null)
            {
                Loger.WriteLine("Transaction completed: " + args);
            }
        }
    }
}
