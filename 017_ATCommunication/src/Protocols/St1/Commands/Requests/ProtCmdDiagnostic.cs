using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.St1.Commands.Requests
{
    /// <summary>
    /// Request that carries an arbitrary diagnostic byte payload through unchanged.
    /// </summary>
    internal class ProtCmdDiagnostic : CommandDataRequest<CommandCode>
    {
        /// <summary>
        /// Возвращает код commanda
        /// </summary>
        public override CommandCode Code
        {
            get { return CommandCode.ProtCmdDiagnostic; }
        }

        /// <summary>
        /// Data
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Inicjalizuje nową instancję klasy <see cref="ProtCmdDiagnostic"/>.
        /// </summary>
        /// <param name="data">Data</param>
        public ProtCmdDiagnostic(byte[] data)
        {
            Data = data;
        }

        /// <summary>
        /// Inicjalizuje nową instancję klasy <see cref="ProtCmdDiagnostic"/>.
        /// </summary>
        public ProtCmdDiagnostic()
        {
        }

        #region Implementacja CommandDataBase
        protected override void OnDecode(Byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            // The array is stored by reference, not copied.
            Data = encodedData;
        }

        protected override byte[] OnEncode()
        {
            // A null payload encodes as an empty array, so the frame length becomes 0.
            return Data ?? ArrayExtension.Empty;
        }

        #endregion Implementacja CommandDataBase
    }
}
