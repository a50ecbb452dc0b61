/*
 * Turns raw received chunks into unescaped Net0 payloads on a background worker. OnDataReceived
 * queues non-empty chunks under a lock on the instance. The worker, started in the constructor,
 * takes one chunk at a time, prepends the unfinished tail left by the previous chunk, and lets
 * Frame.FindRawFrames split the result and store the new tail. Found payloads are raised through
 * FrameRecived on a separate thread per batch, and Dispose disposes the worker and detaches
 * subscribers.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;
using AT.Prototypes;
using Apt.Utils.Threading;

namespace AT.Communication.Protocols.Net0
{
    public class Reader
    {
        private readonly List<byte[]> _que = new List<byte[]>();
        private AT.Prototypes.IDataLogger _logger;

        private bool _disposed;
        private Thread _thread;
        /// <summary>
        /// Holds the bytes from the last STX that had no ETX yet. They are prepended to the next
        /// chunk; the field is null when nothing is pending.
        /// </summary>
        private byte[] _frameBegin;

        public delegate void Net0FrameRecived(byte[] frame);

        public event Net0FrameRecived FrameRecived;
        public event EventHandler Disposed;

        public Reader()
            : this(null)
        {
        }

        public Reader(IDataLogger logger)
        {
            _thread = new Thread(ProcessQue);
            _thread.Start(null);
            _logger = logger;
            if (_logger != null)
            {
                _logger.WriteLine("Nasłuchiwanie ramek WMBUS", true);
            }
        }

        public void OnDataReceived(byte[] recivedData)
        {
            if (recivedData == null || recivedData.Length == 0)
            {
                return;
            }
            WriteToLog("(DR)", recivedData);
            lock (this)
            {
                _que.Add(recivedData);
            }
        }

        private void WriteToLog(string msg, byte[] arr)
        {
            // Copying the field first means that a Dispose setting _logger to null between the
            // check and the call cannot make the call fail.
            var logger = _logger;
            if (logger != null)
                logger.WriteLine("{0}, {1}", true, msg, ArrayExtension.ToString(arr));
        }

        private void ClearQue()
        {
            lock (this)
            {
                _frameBegin = null;
                _que.Clear();
            }
        }

        private void ProcessQue(ThreadController controller, object state)
        {
            while (true)
            {
                controller.Sleep(30);
                // The count is read outside the lock only as a hint; the locked block checks it
                // again before removing a chunk.
                while (_que.Count > 0)
                {
                    byte[] recived = null;
                    lock (this)
                    {
                        if (_que.Count > 0)
                        {
                            recived = _que[0];
                            _que.RemoveAt(0);
                        }
                    }

                    
                    // Joining the pending tail with the new chunk lets a frame split across chunks
                    // be found whole; FindRawFrames then replaces _frameBegin.
                    if (_frameBegin != null && recived != null)
                    {
                        var tmp = new byte[recived.Length + _frameBegin.Length];
                        _frameBegin.CopyTo(tmp, 0);
                        recived.CopyTo(tmp, _frameBegin.Length);
                        recived = tmp;
                    }
                    var frames = new List<byte[]>();
                    Frame.FindRawFrames(recived, ref frames, ref _frameBegin);
                    if (frames.Count > 0 && FrameRecived != null)
                    {
                        // Delivery runs on its own thread so handlers do not hold up the queue.
                        // Frames in a batch are raised in order, and delivery stops once no
                        // handler is attached or cancellation is requested.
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
                    // Once more than 500 chunks are waiting, the backlog and the pending tail are
                    // dropped together.
                    if (_que.Count > 500)
                    {
                        ClearQue();
                    }
                    controller.Sleep(5);
                }
            }
        }
        /// <summary>
        /// Runs once; later calls return at once. Handlers are removed, the worker disposed and the
        /// logger released, then Disposed is raised with null arguments and cleared.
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
                if (_thread != null)
                {
                    _thread.Dispose();
                    _thread = null;
                }
                _logger = null;

                if (Disposed != null)
                {
                    Disposed(this, null);
                }
                Disposed = null;
            }
        }
    }
}
