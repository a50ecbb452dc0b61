/*
 * Reads Net0 frames from received chunks like Reader, but keeps the chunks as a list instead of
 * joining arrays. The worker moves all queued chunks into _dataSegments at once, and
 * Frame.FindRawFrames uses a Frame.Reminder to find frames that span chunks without copying them
 * into one buffer. Payloads are raised through FrameRecived on a separate thread per batch.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;
using Apt.Utils.Threading;
using AT.Prototypes;


namespace AT.Communication.Protocols.Net0
{
    public class ReaderNew
    {
        public delegate void Net0FrameRecived(byte[] frame);

        private List<byte[]> _que;
        private IDataLogger _logger;
        private Thread _thread;
        private List<byte[]> _dataSegments;
        private bool _disposed;
        /// <summary>
        /// Holds positions inside _dataSegments, so the reminder and the list must be kept and
        /// reset together.
        /// </summary>
        private Frame.Reminder _reminder;

        public event Net0FrameRecived FrameRecived;
        public event  EventHandler Disposed;

        public ReaderNew(): this(null)
        {
        }

        public ReaderNew(IDataLogger logger)
        {
            _que = new List<byte[]>();
            _dataSegments = new List<byte[]>();
            _reminder = new Frame.Reminder();
            _thread = new Thread(ProcessQue);
            _thread.Start(null);
            _logger = logger;

            if (_logger != null)
            {                    
                _logger.WriteLine("Nasłuchiwanie ramek WMBUS", true);
            }
        }

        /// <summary>
        /// Runs once. Handlers, logger, lists and reminder are released under the lock; Disposed is
        /// copied and cleared before it is raised with EventArgs.Empty.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                FrameRecived = null;
                var thread = _thread;
                if (thread != null)
                {
                    thread.Dispose();
                    _thread = null;
                }
                _logger = null;
                        
                    
                _dataSegments = null;
                _reminder = null;
                _que = null;
                var disposed = Disposed;
                Disposed = null;
                if (disposed != null)
                    disposed(this, EventArgs.Empty);
            }
        }

        public void OnDataReceived(byte[] recivedData)
        {
            if (recivedData == null || recivedData.Length == 0)
            {
                return;
            }
            WriteToLog("(DR)", recivedData);
                    
            // Checking _disposed under the same lock that Dispose holds ensures no chunk is added
            // after _que is set to null.
            lock (this)
            {
                if (_disposed)
                {
                    return;
                }
                _que.Add(recivedData);
            }
        }

        private void ProcessQue(ThreadController controller, object state)
        {
            // The worker keeps its own references, so it still works on the same lists after
            // Dispose sets the fields to null.
            var que = _que;
            var dataSegments = _dataSegments;
            var reminder = _reminder;
            while (true)
            {
                controller.Sleep(30);
                while (que.Count > 0)
                {
                    lock (this)
                    {
                        if (que.Count > 0)
                        {
                            // All waiting chunks move in one step. FindRawFrames removes scanned
                            // chunks from this list, so it holds only new chunks and the pending
                            // frame.
                            dataSegments.AddRange(que);
                            que.Clear();
                        }
                    }
                    var frames = new List<byte[]>();
                    Frame.FindRawFrames(ref dataSegments, ref frames, ref reminder);
                    if (frames.Count > 0 && FrameRecived != null)
                    {
                        // Each batch is delivered on its own thread, in order, and delivery stops
                        // once no handler is attached or cancellation is requested.
                        new Thread(delegate(ThreadController c, object s)
                        {
                            foreach (var f in frames)
                            {
                                WriteToLog("(NET0)", f);
                                var frameRecived = FrameRecived;
                                if (frameRecived != null)
                                    frameRecived(f);
                                else
                                    return;
                                if (c.IsCancellationRequested) 
                                {
                                    return;
                                }
                            }
                        }).Start(null);                       
                    }
                    // Once more than 500 chunks are waiting, the queue, the kept chunks and the
                    // reminder are reset together under the lock, so no stored position refers to
                    // a dropped chunk.
                    if (que.Count > 500)
                    {
                        lock (this)
                        {
                            que.Clear();
                            dataSegments.Clear();
                            reminder.Clear();
                        }
                    }
                    controller.Sleep(5);
                }
            }
        }

        private void WriteToLog(string msg, byte[] arr)
        {
            var logger = _logger;
            if (logger != null)
                logger.WriteLine("{0}, {1}", true, msg, ArrayExtension.ToString(arr));
        }
    }
}
