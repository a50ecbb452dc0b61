/*
 * Runs one request/response exchange for an APT frame over a data source. Outgoing bytes are
 * wrapped by Nets.Frame.EncodeStatic before they go to the base send. Incoming bytes are not
 * parsed here: OnDataRecived does nothing and GetResponse throws. A caller must therefore pass
 * already decoded frames to ReceiveResponse, which accepts a frame only when it answers the
 * pending request.
 */
using System;

using AT.Prototypes;
using AT.Communication.Protocols.APT_VERTI_1;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Responses;

using APT = AT.Communication.Protocols.APT_VERTI_1;
using Nets = AT.Communication.Protocols.Net0;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1
{
    internal class Transaction : TransactionBase<APT.Frame, TransactionCompletedArgs<APT.Frame>>
    {
        public Transaction(APT.Frame request, TimeSpan timeout, IDataSource dataSource)
            : base(request, timeout, dataSource) { }

        protected override void OnDataRecived(byte[] dataReceived) { }

        protected override bool IsBufferingData => false;

        protected override APT.Frame GetResponse(byte[] dataReceived, APT.Frame request) { throw new NotSupportedException(); }

        protected override void SendData(byte[] dataToSend) { base.SendData(Nets.Frame.EncodeStatic(dataToSend)); }

        internal bool ReceiveResponse(APT.Frame response)
        {
            // Request is read once, so the null check and the matching use the same frame.
            var request = Request;
            if (request == null)
                return false;
            // A null result means the frame does not answer this request, and false is returned
            // without raising OnFrameReceived.
            response = CheckResponse(response, request);
            if (response == null)
                return false;
            OnFrameReceived(response);
            return true;
        }

        private static APT.Frame CheckResponse(APT.Frame response, APT.Frame request)
        {
            // A frame with no command data, or with command data that is not a response, is never
            // accepted.
            if (!(response?.CommandData is ResponseBase))
                return null;
            if (!CommandCodesAgree(request, response))
                return null;

            switch (((ResponseBase)response.CommandData).Code)
            {
                case CommandCodes.TaskListRemove:
                    // Task-list remove and task-list status answers must also carry the request's
                    // task id. The exception is a nonzero status code, which is accepted without
                    // the id check.
                    if (IsErrorResponse(response) || TaskListRemoveIdsAgree(response, request))
                        return response;
                    break;
                case CommandCodes.TaskListStatus:
                    if (IsErrorResponse(response) || TaskListStatusIdsAgree(response, request))
                        return response;
                    break;
                default:
                    return response;
            }
            return null;
        }

        private static bool CommandCodesAgree(APT.Frame request, APT.Frame frame)
        {
            // The request's command data must be a CommandBase, or this cast throws.
            return ((ResponseBase)frame.CommandData).Code == ((APT.Commands.Commands.CommandBase)request.CommandData).Code;
        }

        private static bool TaskListStatusIdsAgree(APT.Frame frame, APT.Frame request)
        {
            var frameTaskId = ((TaskListStatus)frame.CommandData).TaskId;
            var requestTaskId = ((APT.Commands.Commands.TaskListStatus)request.CommandData).TaskId;
            return frameTaskId == requestTaskId;
        }

        private static bool TaskListRemoveIdsAgree(APT.Frame frame, APT.Frame request)
        {
            var frameTaskId = ((TaskListRemove)frame.CommandData).TaskId;
            var requestTaskId = ((APT.Commands.Commands.TaskListRemove)request.CommandData).TaskId;
            return frameTaskId == requestTaskId;
        }

        private static bool IsErrorResponse(APT.Frame response)
        {
            return ((ResponseBase)response.CommandData).StatusCode != 0x00;
        }
    }
}
