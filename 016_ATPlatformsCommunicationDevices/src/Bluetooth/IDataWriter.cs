/*
 * Disposable byte sink: data goes in through WriteBytes and is committed asynchronously by
 * StoreAsync.
 */
using System;
using System.Threading.Tasks;

namespace AT.Platforms.Communication.Devices.Bluetooth
{
    public  interface IDataWriter:IDisposable
    {
        void WriteBytes(byte[] dataToWrite);
        Task StoreAsync();

    }
}
