/*
 * Base for TCP devices whose registers are read with a CmdReadRegs command sent inside a Net0
 * frame. The register collection is created lazily through the subclass's GetRegisters and then
 * reused. When a transaction completes, the response is unwrapped from Net0, and a read-registers
 * reply is decoded against that collection, throwing if any register reports an error.
 */
using System;

using AT.Communication.Protocols.AT_ELVEFEN_GSM_01;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Prototypes;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.DeviceBase
{
    public abstract class DeviceBase<TRegistersCollection> : TcpDeviceBase
        where
            TRegistersCollection :
                RegistersCollection, IRegisterInstanceProvider
    {
        private TRegistersCollection _registers;

        protected DeviceBase(IDataSource tcpDataSource,
                             TimeSpan transactionTimeout, string name)
            : base(tcpDataSource, transactionTimeout, name)
        {
        }

        protected abstract TRegistersCollection GetRegisters();

        #region IRegisterValueReader<TRegistersCollection.Registers> Members

        protected virtual UnsupportedRegisters UnsupportedRegisters
        {
            get { return null; }
        }

        public TRegistersCollection Registers
        {
            // GetRegisters runs on first access only; later reads return the cached instance.
            get { return _registers ?? (_registers = GetRegisters()); }
        }

        #endregion //IRegisterValueReader<TRegistersCollection.Registers> Members

        public void ReadRegisters(params byte[] registerNumbers)
        {
            var frameAtElvefenGsm01 = new Frame(new CmdReadRegs(registerNumbers));
            RunRequest(new Protocols.Net0.Frame(frameAtElvefenGsm01.EncodedData, true));
        }

        protected override void OnTransactionCompleted
            (TransactionCompletedArgsNet0St1 transaction)
        {
            if (transaction.Response == null)
                return;
            var tmpFrame = new Protocols.Net0.Frame(transaction.Response.EncodedData, false);
            // The Net0 wrapper is stripped so that the device frame and its command code can be
            // parsed.
            var txRx = new Frame(Protocols.Net0.Frame.DecodeStatic(tmpFrame.EncodedData));
            if (transaction.CompletedSuccesful && transaction.Response != null &&
                txRx.CommandData != null)
            {
                // Clearing bit 0x80 maps a reply such as 0x82 to case 2, the register read.
                switch (txRx.Code ^ 0x80)
                {
                    case 2: //Reading registers
                        {
                            var cmd = txRx.CommandData as CmdReadRegs;
                            if (cmd == null) break;
                            // Decodes the reply payload against Registers; any register flagged
                            // with an error makes the whole completion throw.
                            var coder = new RegisterCoderWithErrorByte(false);
                            coder.Decode(Registers, cmd.EncodedData);
                            if (coder.HasRegistersWithErrors)
                                throw new Exception("Register decode exception");
                            break;
                        }
                }
            }
        }
    }
}
