/*
 * Runs one request and response exchange for an APT_VERTI_2 frame by sending it inside a Net0
 * frame and accepting only a reply whose command code matches the request's.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_2;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.St1;
using AT.Prototypes;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Transactions
{
    internal class Transaction : TransactionNet0St1
    {
        /// <summary>
        /// Kept so GetResponse can compare the reply's command code with the request's.
        /// </summary>
        private readonly Protocols.APT_VERTI_2.Frame _request;

        public Transaction(Protocols.APT_VERTI_2.Frame request, TimeSpan timeout, IDataSource dataSource)
            : base(new Protocols.Net0.Frame(request, true), timeout, dataSource)
        {
            _request = request;
        }

        protected override FrameBase GetResponse(byte[] dataReceived, FrameBase request)
        {
            var response = base.GetResponse(dataReceived, request);
            var frameNet0 = response as Protocols.Net0.Frame;
            if (frameNet0 == null)
                return response;
            // The Net0 payload is reparsed as an APT_VERTI_2 frame; a reply with another code, or
            // either side lacking typed command data, yields null.
            response = new Protocols.APT_VERTI_2.Frame(frameNet0.Data);
            var reqData = _request.CommandData as Protocols.CommandsData.CommandDataRequest<CommandCodes>;
            var resData =
                response.CommandData as
                Protocols.CommandsData.CommandDataResponse<CommandCodes, StatusCodes>;
            if (reqData != null && resData != null && reqData.Code == resData.Code)
                return response;
            return null;
        }
    }
}
