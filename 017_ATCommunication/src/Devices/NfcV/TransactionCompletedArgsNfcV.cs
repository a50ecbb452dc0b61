using System.Linq;
using AT.Communication.Protocols.AptN169Ut1NfcV;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests;

namespace AT.Communication.Devices.NfcV
{
	public class TransactionCompletedArgsNfcV : TransactionCompletedArgs<NfcVFrame>
	{
		/// <summary>
		/// Indicates if response frame is required by request (someetime is not - for long commands confirm is from interrrupt)
		/// </summary>
		public bool IsResponseRequired
		{
			get
			{
				if ( Request == null ) return false;

				return Request.CommandData is N169RequestBase;
			}
		}

		public byte StatusCode
		{
			get
			{
				if ( Response == null )
				{
					// With no response, status 0x01 is reported as a non-success code.
					return 0x01;
				}

				return Response.Status;
			}
		}
		public override bool CompletedSuccesful
		{
			get
			{
				if ( Timeout || Canceled || ConfirmationTimeout ) return false;

				//check error
				if ( HasError && StatusCode == 0x04  )
				{
					//special case - restart board possibble
					return true;
				}
				
				// Requests that are not N169RequestBase succeed without looking at the status.
				return !IsResponseRequired || StatusCode == 0x00 ;
			}
		}


		public override string ToString()
		{
			if(ConfirmationTimeout)
			{
				return "Transaction error - confirmation timeout";
			}

			return base.ToString();
		}
	}
}
