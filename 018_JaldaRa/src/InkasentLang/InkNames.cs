namespace InkasentLang
{
    /// <summary>
    /// Nazwane teksty tablicy językowej (te, które wołają parametry JaldaRa).
    /// </summary>
    public enum InkNames
    {
        zk_not_available,
        ni19_dws,
        ni20_mbus
    }
}
