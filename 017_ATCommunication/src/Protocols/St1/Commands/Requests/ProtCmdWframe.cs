using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.St1.Commands.Requests
{
    /// <summary>
    /// Klasa reprezentuje protokół polecenia zapisu ramki do urządzenia RF.
    /// </summary>
    public class ProtCmdWframe : CommandDataRequest<CommandCode>
    {
        /// <summary>
        /// Data
        /// </summary>
        public byte[] Data { get; set; }
        /// <summary>
        /// Возвращает код commanda
        /// </summary>
        public override CommandCode Code
        {
            // St1.Frame decodes received Wframe payloads into this type.
            get { return CommandCode.ProtCmdWframe; }
        }

        /// <summary>
        /// Inicjalizuje nową instancję klasy <see cref="ProtCmdWframe"/>.
        /// </summary>
        /// <param name="data">Data</param>
        public ProtCmdWframe(byte[] data)
        {
            Data = data;
        }

        /// <summary>
        /// Inicjalizuje nową instancję klasy <see cref="ProtCmdWframe"/>.
        /// </summary>
        public ProtCmdWframe()
        {
        }

        #region Implementacja CommandDataBase
        protected override void OnDecode(Byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            // The received array is kept by reference as the frame payload.
            Data = encodedData;
        }

        protected override byte[] OnEncode()
        {
            // Data is returned as is; unlike ProtCmdDiagnostic, null is not replaced by an empty
            // array.
            return Data;
        }

        #endregion Implementacja CommandDataBase
    }
}
