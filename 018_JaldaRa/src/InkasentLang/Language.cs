using System.Collections.Generic;

namespace InkasentLang
{
    /// <summary>
    /// Tablica tekstów wyświetlanych przez parametry JaldaRa, po numerze lub po nazwie.
    /// Teksty odtworzone z miejsc wywołania (np. 42 = "Brak" - klucz właściwości Brak w de_DE.Designer);
    /// numer bez tekstu zwraca sam numer.
    /// </summary>
    public static class Language
    {
        private static readonly Dictionary<int, string> Teksty = new Dictionary<int, string>
        {
            { 42, "Brak" },
            { 44, "Brak odbicia" },
            { 218, "Poza zakresem" },
            { 360, "dni" },
            { 361, "dzień" },
            { 362, "Ostatni dzień miesiąca" },
            { 363, "Brak odczytu" }
        };

        private static readonly Dictionary<InkNames, string> TekstyNazwane = new Dictionary<InkNames, string>
        {
            { InkNames.zk_not_available, "Niedostępny" },
            { InkNames.ni19_dws, "DWS" },
            { InkNames.ni20_mbus, "M-Bus" }
        };

        public static string GetString(int id)
        {
            string tekst;
            return Teksty.TryGetValue(id, out tekst) ? tekst : id.ToString();
        }

        public static string GetString(InkNames nazwa)
        {
            string tekst;
            return TekstyNazwane.TryGetValue(nazwa, out tekst) ? tekst : nazwa.ToString();
        }
    }
}
