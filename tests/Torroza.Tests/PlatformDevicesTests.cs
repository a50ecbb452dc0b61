using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AT.Platforms.Communication.Devices.Bluetooth;
using AT.Platforms.Cryptography;
using AT.Prototypes;
using Xunit;

namespace Torroza.Tests
{
    public class PlatformDevicesTests
    {
        static byte[] Hex(string s) => Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(i * 2, 2), 16)).ToArray();

        [Fact]
        public void AesCbcMatchesNistVector()
        {
            // NIST SP 800-38A, F.2.1/F.2.2 CBC-AES128, first two blocks.
            var key = Hex("2b7e151628aed2a6abf7158809cf4f3c");
            var iv = Hex("000102030405060708090a0b0c0d0e0f");
            var plain = Hex("6bc1bee22e409f96e93d7e117393172aae2d8a571e03ac9c9eb76fac45af8e51");
            var cipher = Hex("7649abac8119b246cee98e9b12e9197d5086cb9b507219ee95db113a917678b2");
            CryptoEngineBase aes = new Aes();

            Assert.Equal(cipher, aes.Encrypt(plain, key, iv));
            Assert.Equal(plain, aes.Decrypt(cipher, key, iv));
            Assert.Throws<ArgumentNullException>(() => aes.Encrypt(null, key, iv));
        }

        class TestDevice : BtDeviceInfoBase { }

        // Device stand-in: records what is stored, answers Connect as told.
        class TestAdapter : BluetoothAdapterBase
        {
            public readonly List<byte[]> Stored = new List<byte[]>();
            public int Reads;
            public bool Accept = true;
            public List<BtDeviceInfoBase> Paired = new List<BtDeviceInfoBase>();
            public override IDataLogger DataLogger { get; set; }
            protected override Task StoreAsync(byte[] dataToSend) { Stored.Add(dataToSend); return Task.FromResult(0); }
            protected override Task StartReadAsync() { Reads++; return Task.FromResult(0); }
            protected override void InputStreamFlushAsync() { }
            protected override Task<bool> ConnectAsync()
            {
                if (!Accept) Errors.Add(new BluetoothDeviceException("refused"));
                else RaiseDeviceConnect();
                return Task.FromResult(Accept);
            }
            protected override Task<ICollection<BtDeviceInfoBase>> GetDevicePairedAsync() => Task.FromResult<ICollection<BtDeviceInfoBase>>(Paired);
            public override bool CheckBluetoothEnabled() => true;
            public override void TurnOnAdapter() { }
            public override void Disconnect() { RaiseDeviceDisconnect(); }
        }

        class TestManager : BtManagerBase
        {
            public TestManager(BluetoothAdapterBase adapter) { BluetoothAdapter = adapter; AutoStartStopListening = false; }
            public override void LaunchBluetoothSettings() { }
            public override BtDeviceInfoBase GetBtDeviceInfo(object o) => (BtDeviceInfoBase)o;
            public override void SetDataLogger(object dataLoger) { }
            public override Task<BtDeviceInfoBase> ShowSelectBluetoothDeviceDialog(ICollection<BtDeviceInfoBase> btDeviceInfos) => Task.FromResult(btDeviceInfos.Last());
        }

        [Fact]
        public async Task BluetoothManagerSendsListeningAndStatusFrames()
        {
            var adapter = new TestAdapter();
            var device = new TestDevice { Name = "BT-1" };
            adapter.Paired.Add(device);
            var manager = new TestManager(adapter);

            Assert.True(await manager.TryConnect("BT-1"));
            Assert.Same(device, manager.CurrentDevice);
            Assert.True(device.IsEnabled);

            await manager.StartListening();
            Assert.True(manager.Islistening);
            await manager.CheckStatus();
            await manager.StopListening();
            await manager.StopListening();

            Assert.False(manager.Islistening);
            Assert.Equal(new[]
            {
                new byte[] { 0x40, 0x01, 0x00, 0x00, 0x24, 0x44 },
                new byte[] { 0x08, 0, 0, 0, 0x44, 0x02 },
                new byte[] { 0x00, 0x00, 0x00, 0x00, 0x24, 0 },
            }, adapter.Stored);
            Assert.Equal(1, adapter.Reads);
        }

        [Fact]
        public async Task BluetoothManagerDropsDeviceThatRefusesConnection()
        {
            var adapter = new TestAdapter { Accept = false };
            var device = new TestDevice { Name = "BT-2" };
            adapter.Paired.Add(device);
            var manager = new TestManager(adapter);
            var disconnects = 0;
            manager.OnDeviceDisconnect += () => disconnects++;

            Assert.False(await manager.TryConnect("BT-2"));
            Assert.False(await manager.TryConnect("missing"));
            Assert.Null(manager.CurrentDevice);
            Assert.False(device.IsEnabled);
            Assert.False(adapter.HasError);
            Assert.Equal(1, disconnects);
            await Assert.ThrowsAsync<NullReferenceException>(() => adapter.SendData(new byte[] { 1 }));
        }
    }
}
