/*
 * Contract that turns one raw frame from a numbered radio device into an array of ReadData, given
 * an AES key.
 */
using AT.Communication.Reads;
using System;

namespace Torroza.Models.Terminals
{
    public interface IFrameDecoder
    {
        ReadData[] GetDeviceReads(uint radioNumber, int deviceType, byte[] frame, byte[] aesKey, DateTime? readsDate = null);
    }
}
