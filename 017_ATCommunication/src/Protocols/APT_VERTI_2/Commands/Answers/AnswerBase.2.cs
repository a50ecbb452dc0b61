/*
 * Base for answers whose payload starts with a one-byte status code.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
    public abstract class AnswerBase : CommandDataResponse<CommandCodes, StatusCodes>
    {
        #region Constructors

        protected AnswerBase()
        {
        }

        protected AnswerBase(byte[] data)
        {
            // Decode is called from the base constructor, so a derived class's OnDecode override
            // runs before that class's own constructor body.
            Decode(data);
        }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            if (encodedData.Length == 0) throw new ArgumentOutOfRangeException("encodedData");

            // Only byte 0 is read here; any later bytes are left to subclasses that override
            // OnDecode.
            StatusCode = (StatusCodes)encodedData[0];
        }

        protected override byte[] OnEncode()
        {
            // The encoded form is exactly one byte, the status.
            return new[] { (byte)StatusCode };
        }
    }
}
