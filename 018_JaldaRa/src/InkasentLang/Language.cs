namespace InkasentLang
{
    /// <summary>
    /// Tablica tekstów wyświetlanych przez parametry JaldaRa, po numerze lub po nazwie. Teksty tablicy
    /// nie stoją w drzewie: program pokazuje sam numer lub nazwę.
    /// </summary>
    public static class Language
    {
        public static string GetString(int id)
        {
            return id.ToString();
        }

        public static string GetString(InkNames nazwa)
        {
            return nazwa.ToString();
        }
    }
}
