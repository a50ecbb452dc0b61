/*
 * Implements Net0 framing. A payload travels between STX (0x02) and ETX (0x03), and any payload
 * byte equal to STX, ETX or DLE (0x10) is replaced by DLE followed by that byte with bit 0x80 set.
 * Frame objects hook into FrameBase through OnEncode and OnDecode, while static helpers escape and
 * unescape arrays directly. Two finders split received data into frames. One works on a single
 * array and hands back the unfinished tail as bytes. The other works on a list of received chunks
 * and keeps the unfinished frame's positions in a Reminder between calls.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Protocols.Net0
{
    public class Frame : FrameBase
    {
        public const byte Dle = 0x10;
        public const byte Stx = 0x02;
        public const byte Etx = 0x03;

        /// <summary>
        /// For a request, data is the plain payload, and OnEncode frames it with EncodeStatic.
        /// Otherwise data is a whole received frame, STX and ETX included, and OnDecode unescapes
        /// it into Data.
        /// </summary>
        public Frame(byte[] data, bool isRequest)
        {
            if (isRequest)
            {
                Data = data;
                Encode();
            }
            else
            {
                Decode(data);
            }
        }

        /// <summary>
        /// As a request, the other frame's encoded bytes become this frame's payload and travel
        /// escaped inside a Net0 frame; otherwise those bytes are read as a Net0 frame.
        /// </summary>
        public Frame(FrameBase frameBase, bool isRequest)
        {
            if (frameBase == null)
            {
                throw new ArgumentNullException("frameBase");
            }
            if (isRequest)
            {
                Data = frameBase.EncodedData;
                Encode();
            }
            else
            {
                Decode(frameBase.EncodedData);
            }
        }


        public byte[] Data { get; private set; }

        protected override void OnDecode(byte[] encodedData)
        {
            Data = InternalDecodeStatic(encodedData);
        }

        protected override byte[] OnEncode()
        {
            return EncodeStatic(Data);
        }

        /// <summary>
        /// Strips STX and ETX and unescapes each DLE pair. Example: 02 41 10 83 42 03 has one DLE,
        /// at index 2, so the result has 6 - 1 - 2 = 3 bytes: 41, then 83 - 80 = 03, then 42.
        /// </summary>
        private static byte[] InternalDecodeStatic(byte[] arr)
        {
            if (arr[0] == Stx && arr[arr.Length - 1] == Etx)
            {
                var dleIndexes = new List<int>();
                var dleIdx = Array.IndexOf(arr, Dle);
                while (dleIdx != -1)
                {
                    dleIndexes.Add(dleIdx);
                    // Searching from two past the DLE skips its escaped byte, so that byte is
                    // never taken as another DLE.
                    dleIdx = Array.IndexOf(arr, Dle, dleIndexes[dleIndexes.Count - 1] + 2);
                }

                // Each DLE removes one byte, and STX and ETX remove two more.
                var retArr = new byte[arr.Length - dleIndexes.Count - 2];
                var srcIdx = 1;
                var dstIdx = 0;
                foreach (var newDleIdx in dleIndexes)
                {
                    Array.Copy(arr, srcIdx, retArr, dstIdx, newDleIdx - srcIdx);
                    dstIdx += newDleIdx - srcIdx;
                    srcIdx = newDleIdx + 1;
                    retArr[dstIdx] = (byte) (arr[srcIdx] - 0x80);
                    dstIdx++;
                    srcIdx++;
                }
                Array.Copy(arr, srcIdx, retArr, dstIdx, arr.Length - srcIdx - 1);
                return retArr;
            }
            throw new Exception(string.Format("Net0 frame must start with byte {1:X2} and end with {0:X2} byte", Etx, Stx));
        }

        /// <summary>
        /// Returns null instead of throwing, both for a frame without the markers and for input too
        /// short to index, such as an empty array.
        /// </summary>
        public static byte[] DecodeStatic(byte[] arr)
        {
            try
            {
                return InternalDecodeStatic(arr);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gives the same payload as DecodeStatic but works in a different order. It subtracts 0x80
        /// inside the caller's array, so the input is changed, then removes the DLEs and finally
        /// trims STX and ETX. Missing markers give null.
        /// </summary>
        public static byte[] DecodeStaticOld(byte[] arr)
        {
            try
            {
                if (arr[0] == Stx && arr[arr.Length - 1] == Etx)
                {
                    var dleIndexes = new List<int>();
                    var dleIdx = Array.IndexOf(arr, Dle);
                    while (dleIdx != -1)
                    {
                        dleIndexes.Add(dleIdx);
                        arr[dleIdx + 1] -= 0x80;
                        dleIdx = Array.IndexOf(arr, Dle, dleIndexes[dleIndexes.Count - 1] + 2);
                    }

                    var newArr = new byte[arr.Length - dleIndexes.Count];
                    var srcIdx = 0;
                    var dstIdx = 0;
                    foreach (var newDleIdx in dleIndexes)
                    {
                        Array.Copy(arr, srcIdx, newArr, dstIdx, newDleIdx - srcIdx);
                        dstIdx += newDleIdx - srcIdx;
                        srcIdx = newDleIdx + 1;
                    }
                    Array.Copy(arr, srcIdx, newArr, dstIdx, arr.Length - srcIdx);
                    var trimmed = new byte[newArr.Length - 2];
                    Array.Copy(newArr, 1, trimmed, 0, newArr.Length - 2);
                    return trimmed;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Example: payload 41 03 42 has one byte to escape, at index 1, so the result has 3 + 1 +
        /// 2 = 6 bytes: 02 41 10 83 42 03. Runs between escaped bytes are copied in blocks.
        /// </summary>
        public static byte[] EncodeStatic(byte[] data)
        {
            const byte dle = Dle;
            const byte stx = Stx;
            const byte etx = Etx;


            var indexesToEncode = new List<int>();
            for (var i = 0; i < data.Length; i++)
            {
                var val = data[i];
                if (val == stx || val == etx || val == dle)
                {
                    indexesToEncode.Add(i);
                }
            }

            var retArr = new byte[data.Length + indexesToEncode.Count + 2];
            retArr[0] = stx;
            retArr[retArr.Length - 1] = etx;

            if (indexesToEncode.Count == 0)
            {
                Array.Copy(data, 0, retArr, 1, data.Length);
            }
            else
            {
                var dstIndex = 1;
                var previousMarkIdx = 0;
                var lastMarkIdx = 0;
                for(int i = 0;i<indexesToEncode.Count; i++)
                {
                    lastMarkIdx = indexesToEncode[i];
                    var copyCount = lastMarkIdx - previousMarkIdx;
                    if (copyCount > 0)
                    {
                        Array.Copy(data, previousMarkIdx, retArr, dstIndex, copyCount);
                        dstIndex += copyCount;
                    }
                    retArr[dstIndex] = dle;
                    dstIndex++;
                    retArr[dstIndex] = (byte)(data[lastMarkIdx] | 0x80);
                    dstIndex++;

                    previousMarkIdx = lastMarkIdx + 1;
                }
                // When the last payload byte was escaped, nothing follows it to copy.
                if (lastMarkIdx != data.Length - 1)
                {
                    Array.Copy(data, previousMarkIdx, retArr, dstIndex, data.Length - previousMarkIdx);
                }
            }
            return retArr;
        }

        /// <summary>
        /// Produces the same bytes as EncodeStatic by appending one input byte at a time to a list.
        /// </summary>
        public static byte[] EncodeStaticOld(byte[] data)
        {
            const byte dle = Dle;
            const byte stx = Stx;
            const byte etx = Etx;
            var result = new List<byte> { stx };
            foreach (var b in data)
            {
                if (b == stx || b == etx || b == dle)
                {
                    result.Add(dle);
                    result.Add((byte) (b | 0x80));
                }
                else
                {
                    result.Add(b);
                }
            }
            result.Add(etx);
            return result.ToArray();
        }

        /// <summary>
        /// Gives the length of the escaped payload without STX and ETX, which is two less than the
        /// length EncodeStatic returns; for 41 03 42 it returns 4.
        /// </summary>
        public static int CountBytesToEncode(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            var result = data.Length;
            foreach (var b in data)
            {
                if (b == Stx || b == Etx || b == Dle)
                {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// One-shot search that builds Frame objects; an unfinished trailing frame is lost because
        /// the reminder is not returned.
        /// </summary>
        public static List<Frame> FindFrames(byte[] data)
        {
            List<Frame> frames = new List<Frame>();
            byte[] reminder = null;
            FindFramesT(data, ref frames, ref reminder, GetFrame);
            return frames;
        }


        /// <summary>
        /// One-shot search that returns unescaped payloads; an unfinished trailing frame is lost.
        /// </summary>
        public static List<byte[]> FindRawFrames(byte[] data)
        {
            var frames = new List<byte[]>();
            byte[] reminder = null;
            FindRawFrames(data, ref frames, ref reminder);
            return frames;
        }

        /// <summary>
        /// Appends to frames, creating the list when it is null, and sets reminder to an unfinished
        /// trailing frame. Reminder is never read here, so the caller must prepend it to the next
        /// data.
        /// </summary>
        public static void FindFrames(byte[] data, ref List<Frame> frames, ref byte[] reminder)
        {
            FindFramesT(data, ref frames, ref reminder, GetFrame);
        }

        /// <summary>
        /// Walks the buffer from one STX to the next. A candidate frame is an STX followed by an
        /// ETX before the next STX; an STX followed by another STX first is abandoned. Candidates
        /// the builder rejects are skipped. When data is null or holds no STX, reminder keeps
        /// whatever value it had.
        /// </summary>
        private static void FindFramesT<T>(byte[] data, ref List<T> frames, ref byte[] reminder, GetFrameDelegate<T> getFrame)
            where T : class
        {
            if (data != null)
            {
                if (frames == null)
                {
                    frames = new List<T>();
                }

                var ptrStx = 0;

                while (true)
                {
                    //Searching for stx
                    ptrStx = Array.IndexOf(data, Stx, ptrStx);
                    if (ptrStx == -1)
                    {
                        break;
                    }
                    var nextStx = Array.IndexOf(data, Stx, ptrStx + 1);
                    var ptrEtx = Array.IndexOf(data, Etx, ptrStx);

                    // The last STX ends the scan. It either closes a final frame or, with no ETX
                    // after it, becomes the reminder; bytes after the final frame's ETX are
                    // dropped.
                    if (nextStx == -1) //w tablicy jest tylko jedna Stx, więc próbujemy pobrać z niej ramkę
                    {
                        if (ptrEtx != -1)
                        {
                            reminder = null;
                            var frame = getFrame(data, ptrStx, ptrEtx);
                            if (frame == null)
                            {
                                break;
                            }
                            frames.Add(frame);
                            return;
                        }
                        else
                        {
                            reminder = new byte[data.Length - ptrStx];
                            Array.Copy(data, ptrStx, reminder, 0, reminder.Length);
                            return;
                        }
                    }
                    // This is true when ETX lies before the next STX, and also when no ETX follows
                    // at all (ptrEtx is -1). The builders reject an ETX less than two past the
                    // STX, so that case just moves on.
                    if (nextStx > ptrEtx)
                    {
                        var frame = getFrame(data, ptrStx, ptrEtx);
                        if (frame != null)
                        {
                            frames.Add(frame);
                        }
                        ptrStx = nextStx;
                    }
                    else
                    {
                        // Another STX comes before any ETX, so the earlier start is dropped.
                        ptrStx = nextStx;
                    }
                }
            }
        }

        public static void FindRawFrames(byte[] data, ref List<byte[]> frames, ref byte[] reminder)
        {
            FindFramesT(data, ref frames, ref reminder, GetRawFrame);
        }

        /// <summary>
        /// Needs at least one byte between STX and ETX, and ETX inside the array. Copies the frame
        /// with its markers and unescapes it with DecodeStatic, giving null when that fails.
        /// </summary>
        private static byte[] GetRawFrame(byte[] data, int ptrStx, int ptrEtx)
        {
            if (ptrEtx > ptrStx + 1 && data.Length > ptrEtx)
            {
                var arr = new byte[ptrEtx - ptrStx + 1];
                Array.Copy(data, ptrStx, arr, 0, arr.Length);
                return DecodeStatic(arr);
            }
            return null;
        }

        /// <summary>
        /// Makes the same checks as GetRawFrame but returns a decoded Frame, or null when that
        /// Frame reports HasError.
        /// </summary>
        private static Frame GetFrame(byte[] data, int ptrStx, int ptrEtx)
        {
            if (ptrEtx > ptrStx + 1 && data.Length > ptrEtx)
            {
                var arr = new byte[ptrEtx - ptrStx + 1];
                Array.Copy(data, ptrStx, arr, 0, arr.Length);
                var frame = new Frame(arr, false);
                return frame.HasError ? null : frame;
            }
            return null;
        }

        /// <summary>
        /// Position of one byte in a list of chunks: Segment indexes the list and Offset indexes
        /// the chunk.
        /// </summary>
        public class SegmentOffset
        {
            public int Offset;
            public int Segment;

            public SegmentOffset(int segment, int offset)
            {
                Segment = segment;
                Offset = offset;
            }

            public override string ToString()
            {
                return string.Format("segment = {0} offset = {1}", Segment, Offset);
            }
        }

        /// <summary>
        /// State carried between calls of the chunk-based FindRawFrames. StxIdx marks an unfinished
        /// frame's STX (null if none). DleIndexes lists the DLEs after it in scan order.
        /// LastSegmentIdx is the last chunk already scanned, or -1 when none.
        /// </summary>
        public class Reminder
        {
            public readonly List<SegmentOffset> DleIndexes;
            public SegmentOffset StxIdx;
            public int LastSegmentIdx;

            public Reminder()
            {
                DleIndexes = new List<SegmentOffset>();
                StxIdx = null;
                LastSegmentIdx = -1;
            }

            public void Clear()
            {
                if (DleIndexes.Count > 0)
                {
                    DleIndexes.Clear();
                }
                StxIdx = null;
                LastSegmentIdx = -1;
            }
        }

        /// <summary>
        /// Finds frames across a list of received chunks without joining them. Bytes are scanned
        /// for STX, ETX and DLE, and their positions go into reminder; an ETX after a pending STX
        /// yields one unescaped payload. On return, the list holds only the chunks from the pending
        /// STX onward, or nothing, so the caller keeps passing the same list and reminder with new
        /// chunks appended.
        /// </summary>
        public static void FindRawFrames(ref List<byte[]> dataSegments, ref List<byte[]> frames, ref Reminder reminder)
        {
            if (dataSegments == null)
            {
                return;
            }

            if (frames == null)
            {
                frames = new List<byte[]>();
            }

            if (reminder == null)
            {
                reminder = new Reminder();
            }

            var dataSegmentIdx = 0;

            // With a frame pending, chunks up to LastSegmentIdx were scanned in an earlier call,
            // so only chunks appended since then are read.
            if (reminder.StxIdx == null)
            {
                if (reminder.DleIndexes.Count > 0)
                {
                    reminder.DleIndexes.Clear();
                }

                dataSegmentIdx = 0;
            }
            else
            {
                dataSegmentIdx = reminder.LastSegmentIdx + 1;
            }

            while (dataSegmentIdx < dataSegments.Count)
            {
                var dataSegment = dataSegments[dataSegmentIdx];

                if (reminder.StxIdx == null)
                {
                    for (var j = 0; j < dataSegment.Length; j++)
                    {
                        if (dataSegment[j] == Stx)
                        {
                            reminder.StxIdx = new SegmentOffset(dataSegmentIdx, j);
                            if (reminder.DleIndexes.Count > 0)
                            {
                                reminder.DleIndexes.Clear();
                            }
                            break;
                        }
                    }
                }

                if (reminder.StxIdx != null)
                {
                    // Starts just after the STX when it is in this chunk, and at the chunk's start
                    // otherwise.
                    for (var j = dataSegmentIdx == reminder.StxIdx.Segment ? reminder.StxIdx.Offset + 1 : 0; j < dataSegment.Length; j++)
                    {
                        var val = dataSegment[j];
                        switch (val)
                        {
                            case Stx:
                                // A second STX before ETX drops the partial frame and its DLE
                                // positions.
                                reminder.StxIdx = new SegmentOffset(dataSegmentIdx, j);
                                if (reminder.DleIndexes.Count > 0)
                                {
                                    reminder.DleIndexes.Clear();
                                }
                                break;
                            case Etx:
                                var etxIdx = new SegmentOffset(dataSegmentIdx, j);
                                var frame = GetRawFrame(dataSegments, reminder.StxIdx, etxIdx, reminder.DleIndexes);
                                if (frame != null && frame.Length > 0)
                                {
                                    frames.Add(frame);
                                }
                                // The loop keeps scanning this chunk, so a later STX in it still
                                // opens a new frame.
                                reminder.StxIdx = null;
                                break;
                            case Dle:
                                // Only the position is kept here; GetRawFrame later drops each DLE
                                // and restores the byte after it.
                                reminder.DleIndexes.Add(new SegmentOffset(dataSegmentIdx, j));
                                break;
                        }
                    }
                }
                dataSegmentIdx++;
            }

            if (reminder.StxIdx != null)
            {

                // Chunks before the pending STX are removed and the stored segment numbers shifted
                // down by the same count, so they still point at the right chunks.
                if (reminder.StxIdx.Segment > 0)
                {
                    dataSegments.RemoveRange(0, reminder.StxIdx.Segment);
                    foreach (SegmentOffset g in reminder.DleIndexes)
                        g.Segment -= reminder.StxIdx.Segment;
                    reminder.StxIdx.Segment = 0;
                }
                reminder.LastSegmentIdx = dataSegments.Count - 1;
            }
            else
            {
                reminder.LastSegmentIdx = -1;
                if (reminder.DleIndexes.Count > 0)
                {
                    reminder.DleIndexes.Clear();
                }
                // No frame is pending, so every chunk has been consumed.
                dataSegments.Clear();
            }
        }

        /// <summary>
        /// Builds the unescaped payload between two positions. Example: with chunks 02 41 10 and 83
        /// 03, STX at (0,0), ETX at (1,1) and DLE at (0,2), the length is 3 - 0 + 1 - 1 - 1 = 2. 41
        /// is copied; the DLE ends chunk 0, so its escaped byte is taken from chunk 1 as 83 - 80 =
        /// 03, giving 41 03.
        /// </summary>
        private static byte[] GetRawFrame(List<byte[]> dataSegments, SegmentOffset stxIdx, SegmentOffset etxIdx, List<SegmentOffset> dleIndexes)
        {
            // Any exception from inconsistent positions yields null instead of stopping the scan.
            try
            {

                var src = dataSegments[stxIdx.Segment];
                if (src[stxIdx.Offset] != Stx || dataSegments[etxIdx.Segment][etxIdx.Offset] != Etx)
                {
                    return null;
                }

                byte[] retArr;
                if (stxIdx.Segment == etxIdx.Segment)
                {
                    // Counts the bytes strictly between STX and ETX, less one per DLE; an empty
                    // payload gives null.
                    var bytesCount = etxIdx.Offset - stxIdx.Offset - 1 - dleIndexes.Count;
                    if (bytesCount == 0)
                    {
                        return null;
                    }
                    retArr = new byte[bytesCount];

                    var srcOffset = stxIdx.Offset + 1;
                    var dstOffset = 0;
                    foreach (var dleIndex in dleIndexes)
                    {
                        Array.Copy(src, srcOffset, retArr, dstOffset, dleIndex.Offset - srcOffset);
                        dstOffset += dleIndex.Offset - srcOffset;

                        srcOffset = dleIndex.Offset + 1;

                        retArr[dstOffset] = (byte)(src[srcOffset] - 0x80);
                        dstOffset++;
                        srcOffset++;
                    }

                    Array.Copy(src, srcOffset, retArr, dstOffset, etxIdx.Offset - srcOffset);
                }
                else
                {
                    var bytesCount = src.Length - stxIdx.Offset + etxIdx.Offset - 1 - dleIndexes.Count;
                    for (var i = stxIdx.Segment + 1; i <= etxIdx.Segment - 1; i++)
                    {
                        bytesCount += dataSegments[i].Length;
                    }

                    if (bytesCount == 0)
                    {
                        return null;
                    }
                    retArr = new byte[bytesCount];
                    var dleListIdx = 0;
                    var dstOffset = 0;
                    var srcOffset = stxIdx.Offset + 1;
                    for (var i = stxIdx.Segment; i <= etxIdx.Segment; i++)
                    {
                        src = dataSegments[i];
                        // DLE positions are in scan order, so dleListIdx only advances; the loop
                        // stops at the first DLE of a later chunk.
                        for (; dleListIdx < dleIndexes.Count; dleListIdx++)
                        {
                            var dleIdx = dleIndexes[dleListIdx];
                            if (dleIdx.Segment != i) break;
                            var bytesToCopy = dleIdx.Offset - srcOffset;
                            Array.Copy(src, srcOffset, retArr, dstOffset, bytesToCopy);
                            dstOffset += bytesToCopy;
                            srcOffset = dleIdx.Offset + 1;
                            if (src.Length > srcOffset)
                            {
                                retArr[dstOffset] = (byte)(src[srcOffset] - 0x80);
                                dstOffset++;
                                srcOffset++;
                            }
                            else
                            {
                                // The escaped byte starts the next chunk. Moving there lets the
                                // same loop go on with that chunk's own DLEs.
                                i++;
                                src = dataSegments[i];
                                retArr[dstOffset] = (byte)(src[0] - 0x80);
                                dstOffset++;
                                srcOffset = 1;
                            }
                        }
                        // Copies up to ETX in the last chunk, and to the chunk's end otherwise.
                        var len = i == etxIdx.Segment ? etxIdx.Offset - srcOffset : src.Length - srcOffset;
                        if (len > 0)
                        {
                            Array.Copy(src, srcOffset, retArr, dstOffset, len);
                            dstOffset += len;
                        }

                        srcOffset = 0;
                    }
                }
                return retArr;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Shared shape of GetFrame and GetRawFrame, which lets FindFramesT return either Frame
        /// objects or payload arrays.
        /// </summary>
        private delegate T GetFrameDelegate<T>(byte[] data, int ptrStx, int ptrEtx) where T : class;
    }
}
