using System;
using System.Collections.Generic;

namespace Torroza.Import.Classes
{
    /// <summary>
    /// Implemented by both settings classes. The AES implementation ignores writes to ImportType,
    /// so reading it back may differ from what was assigned.
    /// </summary>
    public interface ISettings : IDisposable
    {
        /// <summary>
        /// Список номеров записей с предупреждениями.
        /// </summary>
        List<int> RecordNumbersWithWarnings { get; set; }

        /// <summary>
        /// Список номеров записей с ошибками.
        /// </summary>
        List<int> RecordNumbersWithErrors { get; set; }

        /// <summary>
        /// Строки.
        /// </summary>
        List<string> Lines { get; set; }

        /// <summary>
        /// Импортируемые объекты.
        /// </summary>
        IObjects Objects { get; set; }

        /// <summary>
        /// Путь к файлу.
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// Тип импортируемого файла.
        /// </summary>
        ImportTypes ImportType { get; set; }
    }
}
