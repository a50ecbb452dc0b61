namespace Torroza.Terminals.Remote.Im4Models.Enums
{
    /// <summary>
    /// Values arrive as integer ids, so the existing numbers must stay fixed. 0 (Unknown) is what a
    /// missing id maps to.
    /// </summary>
    public enum LocationTypes
    {
        /// <summary>
        /// Не известно
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Кухня
        /// </summary>
        Kitchen = 1,

        /// <summary>
        /// Ванная
        /// </summary>
        Bathroom = 2,

        /// <summary>
        /// Лестничная клетка
        /// </summary>
        Staircase = 3,

        /// <summary>
        /// Цоколь
        /// </summary>
        Basement = 4,

        Other = 5,

        /// <summary>
        /// Туалет
        /// </summary>
        Toilet = 6,

        /// <summary>
        /// Колодец
        /// </summary>
        Well = 7,
    }
}
