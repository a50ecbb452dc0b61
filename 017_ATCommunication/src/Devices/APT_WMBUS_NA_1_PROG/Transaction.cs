/*
 * Follows one request to the device from start to completion by watching the frames that come
 * back. An ack timer starts at construction and ends the transaction with an AckTimeout error
 * unless an acknowledge frame stops it first. Each GetResponse call splits the whole received
 * buffer into frames, decodes them against the request and walks them in order. Error replies
 * complete the transaction with the matching error, an acknowledge stops the timer, and a
 * no-errors reply is returned as the response. The frames seen are attached to the completion
 * arguments, whose text and success flag depend on the recorded communication error.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
using AT.Prototypes;
using Apt.Utils.Threading;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Devices.APT_WMBUS_NA_1_PROG
{
    public class Transaction : TransactionBase<Frame, TransactionCompletedArgs>
    {
        /// <summary>
        /// Holds the frames decoded by the latest GetResponse call. The list is rebuilt from
        /// scratch on each call and copied into AllFrames on completion.
        /// </summary>
        readonly List<Frame> _recivedFrames = new List<Frame>();
        Timer _ackTimer;
        UfrmDataResponseBase _dataFrameCommand;

        /// <summary>
        /// Returns true for the base's buffering setting. GetResponse clears its frame list on each
        /// call, so decoding the same data again does not duplicate frames.
        /// </summary>
        protected override bool IsBufferingData { get { return true; } }

        public Transaction(Frame request, TimeSpan timeout, TimeSpan ackTimeout, IDataSource dataSource)
            : base(request, timeout, dataSource)
        {
            _ackTimer = new Timer();
            _ackTimer.Timeout += _ackTimer_Timeout;
            // The timer starts at once. The ack timeout is cast to whole milliseconds, so 1500.7
            // ms becomes 1500.
            _ackTimer.Run((int)ackTimeout.TotalMilliseconds);
        }

        /// <summary>
        /// Completes the transaction with an AckTimeout error when the ack timer elapses.
        /// </summary>
        void _ackTimer_Timeout(object sender, EventArgs e)
        {
            OnTransactionComleted(CommunicationErrors.AckTimeout);
        }

        /// <summary>
        /// Base disposal runs first, then the timer is disposed and set to null. That is why
        /// GetResponse checks the timer for null before stopping it.
        /// </summary>
        protected override void OnDisposing()
        {
            base.OnDisposing();

            if (_ackTimer != null)
            {
                _ackTimer.Dispose();
                _ackTimer = null;
            }
        }

        /// <summary>
        /// AllFrames receives an array snapshot of the frames seen, so later clears of the list do
        /// not alter arguments already handed out. Null args are passed on untouched.
        /// </summary>
        protected override void OnTransactionCompleted(TransactionCompletedArgs args)
        {
            if (args != null)
            {
                args.AllFrames = _recivedFrames != null ? _recivedFrames.ToArray() : new Frame[0];
            }

            base.OnTransactionCompleted(args);
        }

        /// <summary>
        /// Any exception while splitting, decoding or casting is swallowed, including a frame that
        /// fails to decode, and the method then returns null.
        /// </summary>
        protected override Frame GetResponse(byte[] dataReceived, Frame request)
        {
            try
            {
                var frames = GetAllFrames(dataReceived, request);
                // The list is cleared before refilling because the received data is decoded again
                // from its start on every call.
                _recivedFrames.Clear();
                foreach (var r in frames)
                {
                    // A frame with an error or without command data stops processing at once and
                    // yields no response.
                    if (r.HasError)
                        return null;
                    if (r.CommandData == null)
                        return null;

                    _recivedFrames.Add(r);

                    // The cast through object lets CommandData be treated as ResponseBase whatever
                    // its static type. A value of another type throws, ends in the catch block and
                    // returns null.
                    switch (((ResponseBase)(object)r.CommandData).Type)
                    {
                        // Error replies complete the transaction but only leave the switch, so the
                        // loop goes on with any later frames.
                        case ResponseTypes.UfrmNack:
                            OnTransactionComleted(CommunicationErrors.NoAcknowledge);
                            break;
                        case ResponseTypes.UfrmDataError:
                            OnTransactionComleted(CommunicationErrors.DataError);
                            break;
                        case ResponseTypes.UfrmExecError:
                            OnTransactionComleted(CommunicationErrors.ExecutionError);
                            break;
                        // An acknowledge stops the ack timer so it no longer ends the transaction.
                        // The loop then continues toward the final reply.
                        case ResponseTypes.UfrmAck:
                            if (_ackTimer != null)
                                _ackTimer.Stop();
                            break;
                        case ResponseTypes.UfrmData:
                            // Only a data frame whose command is a UfrmDataResponseBase is kept,
                            // and a later one replaces an earlier one.
                            if (r.CommandData is UfrmDataResponseBase)
                            {
                                _dataFrameCommand = r.CommandData as UfrmDataResponseBase;
                            }
                            break;

                        // Only a no-errors frame yields a response. For example, frames Ack, Data,
                        // NoErrors return the third frame with all three recorded, while Ack and
                        // Data alone give null.
                        case ResponseTypes.UfrmNoErrors:
                            return r;
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Splits the raw bytes into per-frame blocks and decodes each one with the request,
        /// keeping their order.
        /// </summary>
        IEnumerable<Frame> GetAllFrames(byte[] dataReceived, Frame request)
        {
            var listBytes = Frame.FindFramesBytes(dataReceived);
            List<Frame> ret = new List<Frame>(listBytes.Count);

            foreach (var item in listBytes)
            {
                Frame r = request.TryDecodeResponse(item);
                if (!r.HasError)
                {
                    ret.Add(r);
                }
                else
                {
                    // A block that fails to decode aborts the whole parse by throwing the frame's
                    // exception, which GetResponse catches.
                    throw r.Exception;
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds completion arguments that carry the error and are neither canceled nor timed out.
        /// They go through OnTransactionCompleted, so AllFrames is filled here as well.
        /// </summary>
        void OnTransactionComleted(CommunicationErrors error)
        {
            OnTransactionCompleted(new TransactionCompletedArgs
            {
                Canceled = false,
                Request = Request,
                Timeout = false,
                CommunicationError = error
            });
        }
    }

    public class TransactionCompletedArgs : AT.Communication.Devices.TransactionCompletedArgs<Frame>
    {
        public CommunicationErrors CommunicationError { get; set; }

        public Frame[] AllFrames { get; set; }

        public TransactionCompletedArgs()
        {
            CommunicationError = CommunicationErrors.NoErrors;
        }

        /// <summary>
        /// A completion carrying any communication error counts as unsuccessful, even when the base
        /// reports success.
        /// </summary>
        public override bool CompletedSuccesful { get { return base.CompletedSuccesful && CommunicationError == CommunicationErrors.NoErrors; } }

        public override string ToString()
        {
            int numberOfFrames = AllFrames != null ? AllFrames.Length : 0;
            // For NoErrors, the frame-count text is returned without looking at Canceled or
            // Timeout. Those flags are checked only for values not listed, in the order canceled,
            // successful, timed out.
            switch (CommunicationError)
            {
                case CommunicationErrors.NoErrors: return string.Format("Data frames recived {0} - Completed sucesfull", numberOfFrames);
                case CommunicationErrors.AckTimeout: return "Acknowledge timeout";
                case CommunicationErrors.NoAcknowledge: return "NoAcknowledge recived";
                case CommunicationErrors.DataError: return "Data error recived";
                case CommunicationErrors.ExecutionError: return "Execution error recived";
                default:
                    if (Canceled)
                        return "Transaction canceled";
                    if (CompletedSuccesful)
                        return "Transaction ComletedSuccesful";
                    if (Timeout)
                        return "Transaction Timeout";
                    return "Transaction state unknown";
            }
        }
    }
}
