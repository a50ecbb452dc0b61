/*
 * Wraps outgoing bytes in a Net0 frame before the base transaction sends them, and decides whether
 * a decoded incoming frame answers the pending request. ReceiveResponse reads the current Request,
 * filters the frame through CheckResponse, and hands a match to OnFrameReceived, returning whether
 * it was accepted. A match needs a response payload with the request's command code; task-list
 * remove and status responses also need an equal, non-null task id unless their status is not Ok.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Responses;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1
{
    internal class Transaction : TransactionBase<Frame, TransactionCompletedArgs<Frame>>
    {
        public Transaction(Frame request, TimeSpan timeout, IDataSource dataSource) : base(request, timeout, dataSource)
        {
        }

        /// <summary>
        /// Left empty, so raw bytes reaching this override are not parsed here.
        /// </summary>
        protected override void OnDataRecived(byte[] dataReceived)
        {
        }

        protected override void SendData(byte[] dataToSend)
        {
            // Net0 encoding is applied to every payload before the base class sends it.
            base.SendData(Protocols.Net0.Frame.EncodeStatic(dataToSend));
        }

        internal bool ReceiveResponse(Frame response)
        {
            var sentFrame = Request;
            // With no request, nothing can be matched, so the frame is refused.
            if (sentFrame == null)
            {
                return false;
            }
            // CheckResponse returns null for any mismatch, which turns into false below.
            response = CheckResponse(response, sentFrame);
            if (response == null)
            {
                return false;
            }
            OnFrameReceived(response);
            return true;
        }

        private static Frame CheckResponse(Frame response, Frame request)
        {
            if (!(response?.CommandData is ResponseBase))
            {
                return null;
            }

            if (!CommandCodesAgree(request, response))
            {
                return null;
            }

            // The cast cannot fail here because the type test above already passed.
            switch (((ResponseBase)response.CommandData).Code)
            {
                case CommandCodes.TaskListRemove:
                    // Error responses skip the id check; otherwise a response with task id 5
                    // matches only a request with task id 5.
                    if (IsErrorResponse(response) || TaskListRemoveIdsAgree(response, request))
                    {
                        return response;
                    }
                    break;
                case CommandCodes.TaskListStatus:
                    if (IsErrorResponse(response) || TaskListStatusIdsAgree(response, request))
                    {
                        return response;
                    }
                    break;
                default:
                    return response;
            }
            return null;
        }

        private static bool CommandCodesAgree(Frame request, Frame frame)
        {
            // The request payload is cast to CommandBase, so it must be a command.
            return ((ResponseBase) frame.CommandData).Code == ((CommandBase) request.CommandData).Code;
        }

        private static bool TaskListStatusIdsAgree(Frame frame, Frame request)
        {
            var responseTaskId = ((Protocols.APT_VERTI_1.Commands.Responses.TaskListStatus) frame.CommandData).TaskId;
            var requestTaskId = ((Protocols.APT_VERTI_1.Commands.Commands.TaskListStatus)request.CommandData).TaskId;
            if (responseTaskId != requestTaskId)
            {
                return false;
            }
            // Equal ids that are both null still fail, because a null id identifies no task.
            return responseTaskId != null;
        }

        private static bool TaskListRemoveIdsAgree(Frame frame, Frame request)
        {
            var responseTaskId = ((Protocols.APT_VERTI_1.Commands.Responses.TaskListRemove)frame.CommandData).TaskId;
            var requestTaskId = ((Protocols.APT_VERTI_1.Commands.Commands.TaskListRemove)request.CommandData).TaskId;
            if (responseTaskId != requestTaskId)
            {
                return false;
            }
            return responseTaskId != null;
        }

        private static bool IsErrorResponse(Frame response)
        {
            // Any status other than Ok counts as an error.
            return ((ResponseBase) response.CommandData).StatusCode != StatusCodes.Ok;
        }
    }
}
