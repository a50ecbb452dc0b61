/*
 * Keeps an ordered list of byte-array chunks and lets callers consume it from the front. Add grows
 * the array by one slot per non-empty chunk, Set and Clear replace it outright, and TrimStart and
 * Skip drop whole chunks or a byte count from the start. GetData hands back the internal array
 * itself, so callers only see later changes if they call it again.
 */
using Apt.Utils.Conversion;

using System;

namespace Apt.Utils {
    public class Buffer : IDisposable {
        /// <summary>
        /// Shared zero-length array used for the empty state, so Clear and Dispose allocate
        /// nothing.
        /// </summary>
        private static readonly byte[][] _emptyArray = new byte[0][];

        private byte[][] _data;

        public int Count { get { return _data.Length; } }

        public Buffer() {
            _data = _emptyArray;
        }

        public void Add(byte[] data) {
            if (data == null) {
                throw new ArgumentNullException("data");
            }
            // Empty chunks are ignored, so Count counts only chunks that hold bytes.
            if (data.Length == 0) {
                return;
            }
            Array.Resize(ref _data, _data.Length + 1);
            _data[_data.Length - 1] = data;
        }

        public void Set(byte[] data) {
            if (data == null) {
                throw new ArgumentNullException("data");
            }
            _data = new byte[][] { data };
        }

        public void Clear() {
            _data = _emptyArray;
        }

        public void TrimStart(int count) {
            byte[][] arr = new byte[_data.Length - count][];
            Array.Copy(_data, count, arr, 0, _data.Length - count);
            _data = arr;
        }

        public byte[][] GetData() {
            return _data;
        }

        public void Dispose() {
            Clear();
        }

        /// <summary>
        /// Walks the chunks, deleting each one that fits in the bytes still to skip, and cuts the
        /// first longer chunk. Example: lengths 3 and 4, skip 5: the first chunk is removed
        /// (skipped becomes 3) and the second is passed offset 2 and length 2. Skipping past the
        /// end empties the buffer.
        /// </summary>
        public void Skip(int lengthToSkip) {
            Int32 del = 0;
            Int32 skipped = 0;
            for (Int32 i = 0; i < _data.Length; i++) {
                if (_data[i].Length <= lengthToSkip - skipped) {
                    del++;
                    skipped += _data[i].Length;
                } else {
                    _data[i] = _data[i].GetSubArray(lengthToSkip - skipped, _data[i].Length - lengthToSkip + skipped);
                    skipped = lengthToSkip;
                    break;
                }
            }
            Byte[][] res = new Byte[_data.Length - del][];
            Array.Copy(_data, del, res, 0, _data.Length - del);
            _data = res;
        }
    }
}
