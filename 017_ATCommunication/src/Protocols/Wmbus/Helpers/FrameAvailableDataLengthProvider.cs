/*
 * Computes how many payload bytes fit in a frame: the subclass's maximum datagram length, minus
 * each layer length the subclass reports, minus a constant length fixed at construction. The
 * result is computed on first read and cached, so MaxDatagramLength and GetLayersLengths must give
 * stable values from then on.
 */
using AT.Communication.Exceptions;

namespace AT.Communication.Protocols.Wmbus.Helpers
{
    public abstract class FrameAvailableDataLengthProvider
    {
        private int? _availableDataLength;

        protected FrameAvailableDataLengthProvider(int constantFrameDataLength)
        {
            ConstantFrameDataLength = constantFrameDataLength;
        }

        protected abstract int MaxDatagramLength { get; }

        protected int ConstantFrameDataLength { get; private set; }

        protected abstract int[] GetLayersLengths();

        public int AvailableDataLength
        {
            get
            {
                if (_availableDataLength.HasValue)
                    return _availableDataLength.Value;
                var availableDataLength = MaxDatagramLength;
                var arr = GetLayersLengths();
                for (var i = 0; i < arr.Length; i++)
                {
                    availableDataLength -= arr[i];
                }
                // Example: 255 minus layers of 10, 3, 0 and 0 and a constant of 5 leaves 237.
                availableDataLength -= ConstantFrameDataLength;
                _availableDataLength = availableDataLength;
                return _availableDataLength.Value;
            }
        }
    }
}
