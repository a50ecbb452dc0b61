/*
 * Generic base for devices that exchange Gprts2Uart3Gth protocol frames carried inside Net0
 * frames. ReadRegisters builds a read-register request, wraps it and runs it.
 * OnTransactionCompleted unwraps the reply and decodes register data into the Registers
 * collection, which is created lazily from the subclass's GetRegisters.
 */
using System;
using AT.Communication.Protocols;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Gprts2Uart3Gth;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Prototypes;
using ReadRegistersRequest = AT.Communication.Protocols.Gprts2Uart3Gth.Commands.Requests.CmdCommDevReadRegisters;
using ReadRegistersResponse = AT.Communication.Protocols.Gprts2Uart3Gth.Commands.Responses.CmdCommDevReadRegisters;

namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.DeviceBase
{
    // ReSharper disable once InconsistentNaming
    public abstract class DeviceBase<TRegistersCollection> : TcpDeviceBase
        where TRegistersCollection : RegistersCollection, IRegisterInstanceProvider
    {
        private TRegistersCollection _registers;

        public TRegistersCollection Registers
        {
            // The collection is created on first access through GetRegisters and cached for every
            // later call.
            get { return this._registers ?? (this._registers = this.GetRegisters()); }
        }

        protected DeviceBase(IDataSource dataSource, TimeSpan transactionTimeout)
            : base(dataSource, transactionTimeout, "AT-K-GSMRS232-3Gth")
        {
        }

        public void ReadRegisters(params byte[] registerNumbers)
        {
            var p = new Frame(new ReadRegistersRequest(registerNumbers));
            // The protocol frame's encoded bytes travel as the payload of a Net0 frame.
            this.RunRequest(new Protocols.Net0.Frame(p.EncodedData, true));
        }

        protected override void OnTransactionCompleted(TransactionCompletedArgsNet0St1 transaction)
        {
            if (transaction.Response == null)
            {
                return;
            }

            // The reply is parsed before success is checked, so parsing happens even for failed
            // transactions.
            var frame2D1 = new Protocols.Net0.Frame(transaction.Response.EncodedData, false);
            var response = new Frame(Protocols.Net0.Frame.DecodeStatic(frame2D1.EncodedData));

            if (transaction.CompletedSuccesful && transaction.Response != null && response.CommandData != null)
            {
                // Clearing the high bit maps a reply code back to its request code; for example,
                // 0x81 ^ 0x80 gives 0x01.
                var code = (CommandCodes)(((byte)response.Code) ^ 0x80);

                if (code == CommandCodes.CmdCommDevReadRegisters)
                {
                    var readRegisters = response.CommandData as ReadRegistersResponse;
                    if (readRegisters != null)
                    {
                        var decoder = new RegisterCoderWithErrorByte(false);
                        decoder.Decode(this.Registers, readRegisters.RegisterData);

                        if (decoder.HasRegistersWithErrors)
                        {
                            // Unlike the terminal device, a decode error here is thrown out of the
                            // transaction callback rather than stored.
                            throw new Exception(string.Format("Register decode exception"));
                        }
                    }
                }
            }
        }

        protected abstract TRegistersCollection GetRegisters();
        protected virtual UnsupportedRegisters UnsupportedRegisters { get { return null; } }
    }
}
