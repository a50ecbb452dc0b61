/*
 * Same DevCode-plus-data layout as CmdReadDev1, under the ReadDev2 code.
 */
using System;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Responses
{
    public class CmdReadDev2 : CmdReadDev1
    {
		public override Byte Code
		{
			get { return AT_ELVEFEN_GSM_01.CommandCodes.ReadDev2; }
		}
        
    }
}
