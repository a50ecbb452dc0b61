/*
 * A water meter variant that keeps all of OP_4_1's stub behaviour but reports device type OP_4_2
 * and software bytes 27. With code "AT" and Hw 7, this is what OP_4_1.UtwórzUrządzenie matches to
 * return this class.
 */
namespace Torroza.Terminals.SonarMobile1.inkasent.JaldaRa.Urzadzenia
{
    using global::JaldaRa.Enum;
    using global::JaldaRa.Parametry;
    using global::JaldaRa.Rejestry;

    /// <summary>
    /// Klasa reprezentuje wodomierz OP_4.2
    /// </summary>
    public class OP_4_2 : OP_4_1
    {
        public OP_4_2()
        {
            Parametry = new ListaParametrów();

            Sw1 = 27;
            Sw2 = 27;

            TypImpulsowania = TypImpulsowania.Impulsowanie_1;
        }

        public override string KodProducenta => "AT";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.OP_4_2;

        public override TypImpulsowania TypImpulsowania { get; set; }

        public override byte Hw => 7;
    }
}
