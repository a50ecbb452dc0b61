using System.Collections.Generic;

namespace Torroza.Import.Classes
{
    /// <summary>
    /// In Objects, HasErrors and HasWarnings treat a null list as empty, so prefer them over
    /// reading Count.
    /// </summary>
    public interface IObjects
    {
        /// <summary>
        /// Список ошибок.
        /// </summary>
        List<Error> Errors { get; set; }

        /// <summary>
        /// Список предупреждений.
        /// </summary>
        List<Error> Warnings { get; set; }

        /// <summary>
        /// Маркер наличия ошибок.
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// Маркер наличия предупреждений.
        /// </summary>
        bool HasWarnings { get; }
    }
}
