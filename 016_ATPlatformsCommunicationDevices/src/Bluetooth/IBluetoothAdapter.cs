/*
 * Contract for a Bluetooth link that is also a data source: it lists paired devices, connects,
 * disconnects, sends bytes and exposes collected errors.
 */
using AT.Prototypes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AT.Platforms.Communication.Devices.Bluetooth
{
   public  interface IBluetoothAdapter:IDataSource, IDisposable
    {
        bool HasError { get;}
        IList<Exception> Errors { get; }
        BtDeviceInfoBase CurrentDevice { get; }
        Task SendData(byte[] dataToSend);
        Task<bool>  Connect();
        void Disconnect();
        IEnumerable<BtDeviceInfoBase> GetDevicePaired();
    }
}
