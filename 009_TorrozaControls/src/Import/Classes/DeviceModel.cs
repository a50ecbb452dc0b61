using System;
using Torroza.Assets.Languages;

namespace Torroza.Controls.Import.Classes
{
    /// <summary>
    /// Класс описывающий кастомный вариант устройства
    /// </summary>
    public class DeviceModel
    {
        #region Фields and Properties

        /// <summary>
        /// Модель устройства
        /// </summary>
        public Enum Model { get; set; }

        /// <summary>
        /// Локализованное имя модели, если локализация отсутствует, возвращает имя модели
        /// </summary>
        public string LocalizedName
        {
            get
            {
                try
                {
                    // A key with no localization raises here, and the catch below falls back to
                    // the enum member name.
                    return LanguageManager.Current.GetString(Model.ToString(), false);
                }
                catch (Exception)
                {
                    // A null Model throws again here, since ToString is called on it.
                    return Model.ToString();
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Создаюет новый экземпляр.
        /// </summary>
        /// <param name="deviceModel">Модель устройства.</param>
        public DeviceModel(Enum deviceModel)
        {
            Model = deviceModel;
        }

        #endregion
    }
}
