using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    /// <summary>
    /// Klasa reprezentuj¹- polecenie do HB - CMD_COMM_DEV_ SIM_READ_INFO
    /// </summary>
    public class CmdCommDevReadSimInfo : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// Tekst, ktory chcemy wyslac do modemu SIM - gdzie, komu itd.
        /// </summary>
        public string Text { get; private set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor wymagany przez refleksje - nie chcaæ stracic jednolitego przetwarzania komend - unikamy tworzenia tablicy Type
        /// mimo tego wszystkie komendy musz¹ udostêpniaæ konstruktor publiczny, czego komenda nie potrzebuje
        /// </summary>
        public CmdCommDevReadSimInfo()
        {
            
        }

        /// <summary>
        /// Inicjalizuje now¹ instancjê <see cref="CmdCommDevReadSimInfo"/>
        /// </summary>
        /// <param name="text">Tekst, ktory chcemy wyslac do modemu SIM - gdzie, komu itd.</param>
        public CmdCommDevReadSimInfo(string text)
        {
            // The limit is 15 characters, so the encoded 16-byte block keeps at least one zero
            // byte after the text when each character encodes to one byte.
            if (text.Length > 15)
            {
                throw new ArgumentException("Text lenght is too long.");
            }
            Text = text;
        }

        #endregion Konstruktory

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevReadSimInfo; }
        }

        /// <summary>
        /// The payload is empty when no text was set, as with the parameterless constructor.
        /// Otherwise it is a fixed 16-byte block with the text at the start.
        /// </summary>
        protected override byte[] OnEncode()
        {
            if (Text == null)
            {
                return ArrayExtension.Empty;
            }
            if (Text != null && Text.Length > 15)
            {
                throw new ArgumentException("Text lenght is incorrect");
            }
            // Unused bytes stay zero. For example, "abc" gives 3 text bytes followed by 13 zero
            // bytes.
            var result = new byte[16];
            byte[] txt1 = Text.GetBytes();
            Array.Copy(txt1, result, txt1.Length);
            return result;
        }
    }
}
