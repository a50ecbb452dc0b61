namespace JaldaRa.Rejestry
{
    /// <summary>
    /// Enum określający powiązanie rejestru Impulsów Zw na wodomierzu z odpowiadającym mu przeliczeniem ilości Litrów.
    /// </summary>
    public enum TypImpulsowania
    {
        /// <summary>
        /// Impulsowanie_1= 1 impuls = 1 litr
        /// </summary>
        Impulsowanie_1 = 0,
        /// <summary>
        /// Values are sequential indexes, not litre counts, and they do not rise with the factor.
        /// Do not compare or sort them numerically.
        /// </summary>
        Impulsowanie_2_5 = 1,
        Impulsowanie_10 = 2,
        Impulsowanie_25 = 3,
        Impulsowanie_100 = 4,
        Impulsowanie_250 = 5,
        Impulsowanie_1000 = 6,
        Impulsowanie_0_25 = 7,
        Impulsowanie_033 = 8,
        Impulsowanie_33_3 = 9,
        Impulsowanie_333_3 = 10,
        Impulsowanie_10000 = 11
    }
}
