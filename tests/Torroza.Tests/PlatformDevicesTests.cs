/*
 * Exercises platform device classes through subclasses defined in the test: an AES engine checked
 * against a published CBC vector, a Bluetooth manager driven by an adapter that records stored
 * frames and answers connects as configured, and an NFC-V data source backed by a byte array that
 * answers ISO 15693 single-block reads and writes. The Bluetooth tests share TestAdapter and
 * TestManager. The NFC-V tests share MemoryTag and N169Reply, which builds the bytes the tag's
 * memory turns into once the device has answered. Each test builds its own instances, so no state
 * carries over between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AT.Checksum;
using AT.Communication.Devices.NfcV;
using AT.Communication.Protocols.AptN169Ut1NfcV;
using AT.Platforms.Communication.Devices.Bluetooth;
using AT.Platforms.Communication.Devices.NfcV;
using AT.Platforms.Cryptography;
using AT.Prototypes;
using Xunit;

namespace Torroza.Tests
{
    public class PlatformDevicesTests
    {
        /// <summary>
        /// Parses pairs of hex digits into bytes, so "2b7e" gives {0x2B, 0x7E}; the integer
        /// division drops an odd trailing digit, and a non-hex pair throws from Convert.ToByte.
        /// </summary>
        static byte[] Hex(string s) => Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(i * 2, 2), 16)).ToArray();

        [Fact]
        public void AesCbcMatchesNistVector()
        {
            // NIST SP 800-38A, F.2.1/F.2.2 CBC-AES128, first two blocks.
            var key = Hex("2b7e151628aed2a6abf7158809cf4f3c");
            var iv = Hex("000102030405060708090a0b0c0d0e0f");
            var plain = Hex("6bc1bee22e409f96e93d7e117393172aae2d8a571e03ac9c9eb76fac45af8e51");
            var cipher = Hex("7649abac8119b246cee98e9b12e9197d5086cb9b507219ee95db113a917678b2");
            // Typed as CryptoEngineBase so that Encrypt and Decrypt are called through the base
            // class.
            CryptoEngineBase aes = new Aes();

            // Two 16-byte blocks in and exactly 32 bytes out, so block-aligned input gets no extra
            // padding block.
            Assert.Equal(cipher, aes.Encrypt(plain, key, iv));
            Assert.Equal(plain, aes.Decrypt(cipher, key, iv));
            // A null plaintext must throw ArgumentNullException rather than return an empty
            // result.
            Assert.Throws<ArgumentNullException>(() => aes.Encrypt(null, key, iv));
        }

        /// <summary>
        /// Adds nothing to the base, so the tests can create device-info objects with just a Name.
        /// </summary>
        class TestDevice : BtDeviceInfoBase { }

        // Device stand-in: records what is stored, answers Connect as told.
        class TestAdapter : BluetoothAdapterBase
        {
            /// <summary>
            /// Every buffer passed to StoreAsync, in order; the listening test compares it frame by
            /// frame.
            /// </summary>
            public readonly List<byte[]> Stored = new List<byte[]>();
            /// <summary>
            /// Counts StartReadAsync calls; the listening test expects exactly one across its whole
            /// sequence.
            /// </summary>
            public int Reads;
            /// <summary>
            /// When false, ConnectAsync adds an error and reports failure without raising the
            /// connect event.
            /// </summary>
            public bool Accept = true;
            public List<BtDeviceInfoBase> Paired = new List<BtDeviceInfoBase>();
            public override IDataLogger DataLogger { get; set; }
            protected override Task StoreAsync(byte[] dataToSend) { Stored.Add(dataToSend); return Task.FromResult(0); }
            protected override Task StartReadAsync() { Reads++; return Task.FromResult(0); }
            protected override void InputStreamFlushAsync() { }
            protected override Task<bool> ConnectAsync()
            {
                // The refusal test still expects HasError to be false after TryConnect returns, so
                // this entry must not stay reported through HasError.
                if (!Accept) Errors.Add(new BluetoothDeviceException("refused"));
                else RaiseDeviceConnect();
                return Task.FromResult(Accept);
            }
            protected override Task<ICollection<BtDeviceInfoBase>> GetDevicePairedAsync() => Task.FromResult<ICollection<BtDeviceInfoBase>>(Paired);
            public override bool CheckBluetoothEnabled() => true;
            public override void TurnOnAdapter() { }
            /// <summary>
            /// Raising the disconnect event lets the manager react; the refusal test expects
            /// exactly one disconnect across two failed TryConnect calls.
            /// </summary>
            public override void Disconnect() { RaiseDeviceDisconnect(); }
        }

        class TestManager : BtManagerBase
        {
            public TestManager(BluetoothAdapterBase adapter) { BluetoothAdapter = adapter; AutoStartStopListening = false; }
            public override void LaunchBluetoothSettings() { }
            /// <summary>
            /// Devices here are already BtDeviceInfoBase, so conversion is a plain cast; any other
            /// object throws InvalidCastException.
            /// </summary>
            public override BtDeviceInfoBase GetBtDeviceInfo(object o) => (BtDeviceInfoBase)o;
            public override void SetDataLogger(object dataLoger) { }
            /// <summary>
            /// Picks the last offered device without showing anything; an empty collection makes
            /// Last throw.
            /// </summary>
            public override Task<BtDeviceInfoBase> ShowSelectBluetoothDeviceDialog(ICollection<BtDeviceInfoBase> btDeviceInfos) => Task.FromResult(btDeviceInfos.Last());
        }

        [Fact]
        public async Task BluetoothManagerSendsListeningAndStatusFrames()
        {
            var adapter = new TestAdapter();
            var device = new TestDevice { Name = "BT-1" };
            adapter.Paired.Add(device);
            var manager = new TestManager(adapter);

            // TryConnect finds the device by name among Paired; on success it must become
            // CurrentDevice and be marked enabled.
            Assert.True(await manager.TryConnect("BT-1"));
            Assert.Same(device, manager.CurrentDevice);
            Assert.True(device.IsEnabled);

            await manager.StartListening();
            Assert.True(manager.Islistening);
            await manager.CheckStatus();
            await manager.StopListening();
            // Stopping twice is deliberate: Islistening must end false, and only three frames are
            // expected in all.
            await manager.StopListening();

            Assert.False(manager.Islistening);
            Assert.Equal(new[]
            {
                new byte[] { 0x40, 0x01, 0x00, 0x00, 0x24, 0x44 },
                new byte[] { 0x08, 0, 0, 0, 0x44, 0x02 },
                new byte[] { 0x00, 0x00, 0x00, 0x00, 0x24, 0 },
            }, adapter.Stored);
            // StartReadAsync must have been called once, however many listen calls were made.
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
            // A name that is not among Paired fails as well, and CurrentDevice must stay null
            // afterwards.
            Assert.False(await manager.TryConnect("missing"));
            Assert.Null(manager.CurrentDevice);
            Assert.False(device.IsEnabled);
            Assert.False(adapter.HasError);
            Assert.Equal(1, disconnects);
        }
    
        // In-memory ISO 15693 tag with 4-byte blocks, answering read/write single block; a device
        // behind it replaces a request in the mailbox with its reply after the first status poll.
        class MemoryTag : NfcVDataSourceBase
        {
            /// <summary>
            /// 64 blocks of 4 bytes, matching the maxBlocks and blockSize passed to the base
            /// constructor.
            /// </summary>
            public readonly byte[] Memory = new byte[64 * 4];
            /// <summary>
            /// When set, these bytes are copied over the tag memory from the second poll of block 0
            /// onward.
            /// </summary>
            public byte[] Reply;
            public int Polls;
            /// <summary>
            /// Snapshot of the whole memory taken at the first poll of block 0, holding the request
            /// as it was written.
            /// </summary>
            public byte[] Mailbox;
            /// <summary>
            /// Reads of this block or any higher one get an error answer; int.MaxValue lets every
            /// read succeed.
            /// </summary>
            public int FailReadsFrom = int.MaxValue;
            public MemoryTag() : base(new object(), 64, 4, null) { ResponseScanningPeriod = 1; }
            /// <summary>
            /// Returns itself, so any platform lookup made by the base lands on this same in-memory
            /// tag.
            /// </summary>
            public override NfcVDataSourceBase GetPlatformNfcVDataSource(object adapter, int maxBlocks, int blockSize, IDataLogger logger) => this;
            public override bool IsOpen => true;
            public override void Open() { }
            public override void Close() { }
            /// <summary>
            /// The NFC-V tests call this before RunRequest, except the rerun test, which calls it
            /// later so the pending request can go on.
            /// </summary>
            public override void SetNfcVTag(object tag) { NfcTag = tag; if (tag != null) GetValidDataDevice(); }
            /// <summary>
            /// Exposes the protected RunPendingOperation so a test can rerun a request left pending
            /// while no tag was set.
            /// </summary>
            public void Resume() => RunPendingOperation();
            public override byte[] RunCommand(byte[] data, int retry)
            {
                // Flag 0x08 (protocol extension) means a two-byte block address.
                int wide = (data[0] & 0x08) >> 3, block = data[2] | (wide == 1 ? data[3] << 8 : 0);
                // 0x21 is write single block: the four data bytes go into the block and a one-byte
                // status 0 comes back.
                if (data[1] == 0x21)
                {
                    Array.Copy(data, 3 + wide, Memory, block * 4, 4);
                    return new byte[] { 0 };
                }
                // Any command other than read single block (0x20), and any read at or past
                // FailReadsFrom, gets a two-byte answer with error status 0x01.
                if (data[1] != 0x20 || block >= FailReadsFrom)
                    return new byte[] { 0x01, 0x01 };
                // Polling block 0 drives the mailbox while a Reply is set and memory byte 0 is not
                // 0x02. The first poll copies the request into Mailbox, and later polls overwrite
                // memory with the reply. N169Reply starts every reply with 0x02, so polls stop
                // changing memory once the reply is in place.
                if (block == 0 && Reply != null && Memory[0] != 0x02)
                {
                    if (Polls++ == 0) Mailbox = (byte[])Memory.Clone();
                    else Reply.CopyTo(Memory, 0);
                }
                // A successful read answers with status 0 followed by the block's four bytes.
                return new byte[] { 0 }.Concat(Memory.Skip(block * 4).Take(4)).ToArray();
            }
        }

        /// <summary>
        /// Lays out three header bytes and then a packet made of the fixed nine-byte prefix, the
        /// data and a CRC appended by Crc16Wmbus. The third header byte is 9 + data length, the
        /// packet length without its CRC, so three data bytes give 12. Prefix bytes 0x78 0x56 0x34
        /// 0x12 come back as the AField in the mailbox test.
        /// </summary>
        static byte[] N169Reply(byte[] data)
        {
            var pack = new byte[] { 0x01, 0x93, 0x15, 0x78, 0x56, 0x34, 0x12, 0x01, 0x07 }.Concat(data).ToArray();
            pack = new Crc16Wmbus().AppendCrc(pack);
            return new byte[] { 0x02, 0x00, (byte)(9 + data.Length) }.Concat(pack).ToArray();
        }

        [Fact]
        public void NfcVMailboxWritesRequestPollsStatusAndReadsReply()
        {
            var tag = new MemoryTag();
            tag.SetNfcVTag(new object());
            var request = new NfcVFrame(new AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests.ReadDevice { N169FrameData = new byte[] { 0x10, 0x20, 0x30, 0x40, 0x50 } });
            tag.Reply = N169Reply(new byte[] { 0xAA, 0xBB, 0xCC });
            TransactionCompletedArgsNfcV done = null;
            tag.TransactionCompleted += (s, e) => done = e;
            var statuses = new List<byte>();
            tag.OnTaskCompleted += (s, e) => statuses.Add(e);

            // RunRequest finishes within this call: by the time it returns, the request has been
            // written, polled for and answered.
            tag.RunRequest(request);

            Assert.Equal(request.EncodedData, tag.Mailbox.Take(request.EncodedData.Length));
            // At least two polls are needed: one to snapshot the request and one to bring in the
            // reply.
            Assert.True(tag.Polls >= 2);
            Assert.Same(request, done.Request);
            Assert.True(done.Response.IsResponse);
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, done.Response.AField);
            Assert.Equal(tag.Reply, tag.ReceivedBytes.Take(tag.Reply.Length));
            // OnTaskCompleted reports status 5 and then 0 for this successful exchange.
            Assert.Equal(new byte[] { 5, 0 }, statuses);
        }

        [Fact]
        public void NfcVReplyThatCannotBeReadEndsTheTaskWithAnError()
        {
            // Block 0 still reads, so polling sees the reply header, but every read from block 1
            // on fails, so the reply body cannot be read.
            var tag = new MemoryTag { Reply = N169Reply(new byte[] { 1 }), FailReadsFrom = 1 };
            tag.SetNfcVTag(new object());
            var statuses = new List<byte>();
            tag.OnTaskCompleted += (s, e) => statuses.Add(e);
            var request = new NfcVFrame(new AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests.ReadDevice { N169FrameData = new byte[] { 7 } });

            // Runs on a worker with a ten-second limit, so a request that never ends fails the
            // test instead of hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() => tag.RunRequest(request)).Wait(10000));
            // After the failed read, the last status reported must be 2.
            Assert.Equal(2, statuses.Last());
        }

        [Fact]
        public void NfcVResetEepromAfterABreakWritesTheFill()
        {
            var tag = new MemoryTag();
            tag.SetNfcVTag(new object());
            tag.BreakAllTasks();
            // ResetEeprom called right after BreakAllTasks must still write its fill into memory.
            tag.ResetEeprom(0x5A);
            Assert.Equal(0x5A, tag.Memory[0]);
        }

        [Fact]
        public void NfcVRequestWaitsForTagAndReruns()
        {
            var tag = new MemoryTag { Reply = N169Reply(new byte[] { 1 }) };
            var waiting = new List<bool>();
            tag.InWaitingForTagLoop += (s, w) => waiting.Add(w);
            TransactionCompletedArgsNfcV done = null;
            tag.TransactionCompleted += (s, e) => done = e;
            var request = new NfcVFrame(new AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests.ReadDevice { N169FrameData = new byte[] { 7 } });

            // No tag is set yet, so the request must stay pending and nothing completes.
            tag.RunRequest(request);
            Assert.True(tag.IsAnyPending);
            Assert.Null(done);

            tag.SetNfcVTag(new object());
            // Setting a tag and then resuming reruns the pending request to completion.
            tag.Resume();
            Assert.False(tag.IsAnyPending);
            Assert.NotNull(done);
            // The waiting event fires true when the wait for a tag begins and false when it ends.
            Assert.Equal(new[] { true, false }, waiting);
        }
}
}
