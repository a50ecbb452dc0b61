using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.St1.Commands.Requests
{
    /// <summary>
    /// Klasa określająca procedurę wystąpienia zdarzenia.
    /// </summary>
    /// <seealso cref="AT.Communication.Protocols.CommandsData.CommandDataRequest{AT.Communication.Protocols.St1.CommandCode}" />
    public class ProtCmdGetSoft : CommandDataRequest<CommandCode>
    {
        /// <summary>
        /// Gets or sets the hw.
        /// </summary>
        /// <value>
        /// The hw.
        /// </value>
        public byte Hw { get; set; }

        /// <summary>
        /// Gets or sets the sw.
        /// </summary>
        /// <value>
        /// The sw.
        /// </value>
        public byte Sw { get; set; }

        /// <summary>
        /// Gets or sets the size of the flash.
        /// </summary>
        /// <value>
        /// The size of the flash.
        /// </value>
        public uint FlashSize { get; set; }

        /// <summary>
        /// Возвращает код commanda
        /// </summary>
        public override CommandCode Code
        {
            // The same class is built by St1.Frame for received GetSoft payloads.
            get { return CommandCode.ProtCmdGetSoft; }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ProtCmdGetSoft"/> class.
        /// </summary>
        /// <param name="hw">The hw.</param>
        /// <param name="sw">The sw.</param>
        /// <param name="flashSize">Size of the flash.</param>
        public ProtCmdGetSoft(byte hw, byte sw, uint flashSize)
        {
            Hw = hw;
            Sw = sw;
            FlashSize = flashSize;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtCmdGetSoft"/> class.
        /// </summary>
        public ProtCmdGetSoft()
        {
        }

        #region Implementacja CommandDataBase
        /// <summary>
        /// Dekoduje dane.
        /// </summary>
        /// <param name="encodedData">Dane do zdekodowania.</param>
        protected override void OnDecode(Byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");

            // At least six bytes are needed: Hw, Sw and a four-byte flash size.
            Hw = encodedData[0];
            Sw = encodedData[1];
            // The flash size is read with the explicit flag true, while OnEncode uses the default
            // overload; both must agree for a round trip.
            FlashSize = BitConverterExtension.ToUInt32(encodedData, 2, true);
        }

        protected override byte[] OnEncode()
        {
            // Encoded layout: Hw, Sw, then four flash-size bytes, six bytes in total.
            var hwsw = new[] { Hw, Sw };
            var size = BitConverterExtension.GetBytes(FlashSize);

            return hwsw.Merge(size);
        }

        #endregion Implementacja CommandDataBase
    }
}
