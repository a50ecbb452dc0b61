using System;
using AT.Models.Devices;
using Torroza.Assets.Languages;

namespace Torroza.Controls.Import.Classes
{
    /// <summary>
    /// Класс описывающий пользовательский вариант типа устройства
    /// </summary>
    public class DeviceType
    {
        #region Fields and Properties

        /// <summary>
        /// Тип устройства
        /// </summary>
        public AT.Models.Devices.Types Type { get; set; }


        /// <summary>
        /// Локализованное имя типа устройства, если локализация отсутствует возвращает стандартное имя.
        /// </summary>
        public string Name
        {
            get
            {
                try
                {
                    // Types is a value type, so Type.ToString() never throws, and the fallback
                    // name is always available.
                    return LanguageManager.Current.GetString(Type.ToString(), false);
                }
                catch (Exception)
                {
                    return Type.ToString();
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Создаёт новый экземпляр.
        /// </summary>
        /// <param name="deviceType">Тип устройства.</param>
        public DeviceType(AT.Models.Devices.Types deviceType)
        {
            Type = deviceType;
        }

        #endregion
    }
}
