/*
 * Completion results for the converter's transactions, adding whether the request expects a
 * response and the response's answer code. A result succeeds only without timeout, cancellation,
 * confirmation timeout or error. When a response is required, it also needs a response answered
 * Ok.
 */
using AT.Communication.Protocols.BT1;
using AT.Communication.Protocols.BT1.Commands;

namespace AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02
{
	public class TransactionCompletedArgs : AT.Communication.Devices.TransactionCompletedArgs<Frame>
	{
		public bool IsResponseRequired
		{
			get
			{
				if (Request == null)
					return false;
				// Request data that is not a CommandDataRequest counts as needing no response.
				CommandDataRequest commandDataRequest = Request.CommandData as CommandDataRequest;
				return commandDataRequest != null && commandDataRequest.IsResponseRequired;
			}
		}

		public AnswerCodes? AnswerCode
		{
			get
			{
				if (Response == null || Response.CommandField == null)
					return null;
				return Response.CommandField.AnswerCode;
			}
		}

		public override bool CompletedSuccesful
		{
			get
			{
				if (Timeout || Canceled || ConfirmationTimeout || HasError)
					return false;

				if (IsResponseRequired)
					return !(object.Equals(Response, null)) && AnswerCode == AnswerCodes.Ok;

				return true;
			}
		}

		public override string ToString()
		{
			if (ConfirmationTimeout)
				return "Transaction error - confirmation timeout";
			return base.ToString();
		}
	}
}
