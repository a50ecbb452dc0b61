namespace AT.Communication.Protocols.Danfoss
{
    /// <summary>
    /// Apart from AnswerFromRequest at 0x02, values use only the high nibble. UnknownValue is 0 and
    /// is the default.
    /// </summary>
    public enum StatusCodes : int
    {
        UnknownValue = 0x00,

        AnswerFromRequest = 0x02,

        InvalidDate = 0x10,

        //! \brief Invalid extra status, non-existing circuit.
        NonExistingCircuit = 0x20,

        //! \brief Invalid extra status, non-existing mode.
        NonExistingMode = 0x30,

        //! \brief Invalid extra status, non-existing physical or logical port.
        NonExistingPort = 0x40,

        //! \brief Invalid extra status, communication error. Can be reported only by the Danfoss part.
        CommunicationError = 0xF0,
    }
}
