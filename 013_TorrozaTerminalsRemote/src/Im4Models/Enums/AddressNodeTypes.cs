namespace Torroza.Terminals.Remote.Im4Models.Enums
{
    /// <summary>
    /// Values arrive as the integer NodeTypeId, and Building (3) marks the top-level route entries.
    /// </summary>
    public enum AddressNodeTypes
    {
        /// <summary>
        /// Группа
        /// </summary>
        Group = 1,

        /// <summary>
        /// Улица
        /// </summary>
        Street = 2,

        /// <summary>
        /// Здание
        /// </summary>
        Building = 3,

        /// <summary>
        /// Подъезд
        /// </summary>
        Staircase = 4,

        /// <summary>
        /// Локальный адрес
        /// </summary>
        Local = 5
    }
}
