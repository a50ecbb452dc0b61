using System;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// ReverseFlowThreshold - sets flow and volume thresholds used for backwards flow
    /// detection. Establishes the start of a backwards flow. Resets backwards flow registers. Backwards flow is regarded as stopped
    /// when water flow decreases to zero. Water flow should not change within 7 seconds for variable FlowThreshold set to OFFh;
    /// watre flow should not change within 3 minutes for FlowThreshold set to FFh.
    /// Procedure for start-stop categorization, described above, has an exception. If flow threshold for the reverse flow is set to zero and
    /// the backflow for one hour tracking is active, regardless of stop and start of reverse flow. This procedure is in force only while the hour support is active.
    /// Volume and time of the backwards flow exceeding flow and volume thresholds are counted cumulatively.
    /// </summary>
    public class ReverseFlowThreshold : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // Byte 0 is the flow threshold and byte 1 is the volume threshold.
            get { return 2; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.ReverseFlowThreshold; }
        }
        /// <summary>
        /// Threshold to stop/start
        /// </summary>
        public byte FlowThreshold { get; }
        /// <summary>
        /// Threshold to denote external backflow event
        /// </summary>
        public byte VolumeThreshold { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="flowThreshold">Threshold to stop/start</param>
        /// <param name="volumeThreshold">Threshold to denote external backflow event</param>
        public ReverseFlowThreshold(byte flowThreshold, byte volumeThreshold)
        {
            // Assignment order here does not matter. The parameter order (flow, volume) is the
            // byte order Decode and Encode use.
            this.VolumeThreshold = volumeThreshold;
            this.FlowThreshold = flowThreshold;
        }

        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static ReverseFlowThreshold Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The throwaway instance only supplies DataLength (2). Index plus two must fit, and a
            // negative index is rejected.
            if (index < 0 || encodedData.Length < index + ((IRegister)(new ReverseFlowThreshold(0, 0))).DataLength)
                throw new ArgumentException(nameof(index));

            // Both arguments are bytes, so the compiler cannot catch a swap. Byte 0 must go to
            // flowThreshold and byte 1 to volumeThreshold.
            return new ReverseFlowThreshold(encodedData[index], encodedData[index + 1]);
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));
            // Written in the same order Decode reads, so thresholds round-trip unchanged.
            destination[index] = this.FlowThreshold;
            destination[index + 1] = this.VolumeThreshold;
        }
    }
}
