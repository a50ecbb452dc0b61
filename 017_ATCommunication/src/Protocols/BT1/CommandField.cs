/*
 * Models the single command byte of a BT1 frame. Bit 0x80 marks an answer. Any bit of 0x30 marks
 * an error answer, whose low six bits carry the answer code; otherwise the 0x4F bits give the
 * command code. ValidateAnswer checks a received field against the one that was sent.
 */
using AT.Communication.Protocols.BT1.Commands;

namespace AT.Communication.Protocols.BT1
{
    public class CommandField
    {
        #region Private Constants

        private const byte CommandMask = 0x4F;
        private const byte AnswerErrorMask = 0x30;
        private const byte AnswerCodeMask = 0x3F;
        private const byte IsAnswerMask = 0x80;

        #endregion

        #region Public Properties

        public bool IsAnswer { get; private set; }

        public CommandCode CommandCode { get; private set; }

        public AnswerCodes AnswerCode { get; private set; }

        #endregion

        #region Constructors

        public CommandField(AnswerCodes answerCode, CommandCode commandCode, bool isAnswer)
        {
            IsAnswer = isAnswer;
            CommandCode = commandCode;
            AnswerCode = answerCode;
        }

        public CommandField(byte data)
        {
            IsAnswer = ((data & IsAnswerMask) > 0);
            var isAnswerError = ((data & AnswerErrorMask) > 0);
            // An error answer carries no command code, so -1 is stored: byte 0x91 has 0x10 set and
            // gives CommandCode -1 and AnswerCode 0x11.
            CommandCode = (CommandCode)(isAnswerError ? -1 : data & CommandMask);
            AnswerCode = (AnswerCodes) (isAnswerError ? data & AnswerCodeMask : (int) AnswerCodes.Ok); 
        }

        #endregion
        public static CommandCode GetCommandCode(byte data)
        {
            return (CommandCode)(data & CommandMask);
        }

        public bool ValidateAnswer(CommandField commandField)
        {
            // An error answer holds CommandCode -1, so it fails this check unless this field also
            // holds -1.
            return commandField.IsAnswer && CommandCode == commandField.CommandCode;
        }
    }
}
