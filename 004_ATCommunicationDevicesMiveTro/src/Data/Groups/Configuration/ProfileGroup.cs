using AT.Communication.Devices.MiveTro.Registers;

namespace AT.Communication.Devices.MiveTro.Data.Groups.Configuration
{
    /// <summary>
    /// Представляет параметры для регистров профилей
    /// </summary>
    public class ProfileGroup
    {
        /// <summary>
        /// Профиль суток по водопотреблению
        /// </summary>
        public ProfileDay ProfileDay { get; }

        /// <summary>
        /// Профиль приращения объема воды, м3
        /// </summary>
        public ProfileSize ProfileSize { get; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ProfileGroup"/>
        /// </summary>
        /// <param name="profileDay">Профиль суток по водопотреблению</param>
        /// <param name="profileSize">Профиль приращения объема воды, м3</param>
        public ProfileGroup(ProfileDay profileDay = null, ProfileSize profileSize = null)
        {
            // Both profiles are optional and are stored as given. Null means that profile is not
            // part of the group.
            ProfileDay = profileDay;
            ProfileSize = profileSize;
        }
    }
}
