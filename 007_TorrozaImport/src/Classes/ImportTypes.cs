namespace Torroza.Import.Classes
{
    /// <summary>
    /// TorrozaPc2Mdb is 0, so an unset ImportTypes means MDB. Only that value yields an MDB
    /// connection string.
    /// </summary>
    public enum ImportTypes
    {
        /// <summary>
        /// База данных в формате MDB (по умолчанию).
        /// </summary>
        TorrozaPc2Mdb,
        /// <summary>
        /// Экспорт из b2000 Или поставщика услуг по водоснабжнию.
        /// По утвержденной спецификации.
        /// </summary>
        TorrozaPc2Csv,
        /// <summary>
        /// Диски с ключами шифрования.
        /// </summary>
        TorrozaAes,
		/// <summary>
		/// Файл CSV формата PC3.
		/// </summary>
		TorrozaPc3Csv,
		/// <summary>
		/// Import of heat cost allocators.
		/// </summary>
		Heatdivisor
    }
}
