using System.ComponentModel;

namespace Torroza.Database.Local
{
    /// <summary>
    /// Шаг
    /// </summary>
    public enum ProgressStep
    {
        /// <summary>
        /// Построение модели
        /// </summary>
        [Description("Построение модели")]
        BuildingModel = 1,

        /// <summary>
        /// Запись данных
        /// </summary>
        [Description("Запись данных")]
        WritingData = 2,

        /// <summary>
        /// Удаление данных
        /// </summary>
        [Description("Удаление данных")]
        DeletingData = 3,
    }
}
