using System;

namespace AT.Communication.Protocols.NfcV.Commands
{
    /// <summary>
    /// Base for the Command Tasks
    /// </summary>
    public abstract class CommandTaskBase : ICommandTask
    {

        public static string ClassTag { get { return "CommandTaskBase"; } }
        public object MyTag { get; set; }

        /// <summary>
        /// NfcV Data Source for established NfcTag
        /// </summary>
        public AT.Prototypes.INfcVDataSource DataSource { get; set; }

        /// <summary>
        /// Data to be written during this command
        /// </summary>
        public byte[] DataToWrite { get; set; }

        /// <summary>
        /// Command Frame for current command
        /// </summary>
        public byte[] CommandFrame { get { return GetCommandFrame(DataToWrite); } }

        /// <summary>
        /// Constructor for CommandTaskBase
        /// </summary>
        /// <param name="dataSource">INfcVDataSource</param>
        protected CommandTaskBase(AT.Prototypes.INfcVDataSource dataSource)
            : this(dataSource, null) { }

        /// <summary>
        /// Constructor for CommandTaskBase
        /// </summary>
        /// <param name="dataSource">INfcVDataSource</param>
        /// <param name="dataToWrite">DataToWrite for this command</param>
        protected CommandTaskBase(AT.Prototypes.INfcVDataSource dataSource, byte[] dataToWrite)
        {
            DataSource = dataSource;
            DataToWrite = dataToWrite;
            // MyTag is read once here, so assigning DataSource later does not update it. A null
            // dataSource throws at this line.
            MyTag = DataSource.NfcTag;
        }

        /// <summary>
        /// Send Command using DataSource and return its response.
        /// </summary>
        /// <returns>Command response</returns>
        public virtual byte[] Run()
        {
            // CommandFrame is rebuilt from DataToWrite on every read, so changes made to
            // DataToWrite before Run are sent. The 10 is the fixed timeout used for every command.
            byte[] response = DataSource.RunCommand( CommandFrame, 10);

            return response;
        }

        // Override in the command
        public virtual byte[] GetCommandFrame(byte[] dataToWrite)
        {
            // Each command must override this. Otherwise reading CommandFrame or calling Run
            // throws NotSupportedException.
            throw new NotSupportedException();
        }

        // Override in the command
        protected virtual byte[] OnCompleted(byte[] response)
        {
            return response;
        }
    }
}
