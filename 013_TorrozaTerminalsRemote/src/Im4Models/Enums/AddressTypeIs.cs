namespace Torroza.Terminals.Remote.Im4Models.Enums
{
    /// <summary>
    /// Numbering starts at 0, unlike AddressNodeTypes, so the two enums are not interchangeable.
    /// </summary>
    public enum AddressTypeIs
    {
        /// <summary>
        /// Квартира
        /// </summary>
        Flat = 0,
        /// <summary>
        /// Подъезд
        /// </summary>
        Staircase = 1,
        /// <summary>
        /// Дом
        /// </summary>
        Building = 2
    }
}
