/*
 * Tracks which user type is logged in on the terminal and answers permission questions from it.
 * User.Current holds the type, and a login is checked against the password stored for that type in
 * the settings. AccessProvider.Current reads the current type on every call, so a login or logout
 * changes permissions at once.
 */
using System;
using Torroza.Core.Managers;
using Torroza.Core.Users;

namespace Torroza.Core.Users
{
    public enum UserTypes : byte
    {
        Serwisant = 1,
        Administrator = 2,
        Inkasent = 3,
        Stranger = 4
    }

    /// <summary>The user logged in on the terminal; passwords per user type in the settings.</summary>
    public class User
    {
        public static readonly User Current = new User();

        private UserTypes _loggedUser = UserTypes.Stranger;

        public event EventHandler UserChanged;

        /// <summary>
        /// Raises UserChanged on every assignment, even when the type stays the same.
        /// </summary>
        public UserTypes LoggedUser
        {
            get { return _loggedUser; }
            set
            {
                _loggedUser = value;
                if (UserChanged != null)
                    UserChanged(this, EventArgs.Empty);
            }
        }

        public bool LogUser(string password, UserTypes userType)
        {
            // Stranger is the logged-out state and cannot be logged into. A wrong password leaves
            // the current user as it was.
            if (userType == UserTypes.Stranger || password != SettingsManager.Current.GetPassword((byte)userType))
                return false;
            LoggedUser = userType;
            return true;
        }

        public bool ChangePswd(string oldPassword, string newPassword, byte userType)
        {
            // An empty new password is refused. The settings are saved straight after the change
            // rather than left for a later save.
            if (string.IsNullOrEmpty(newPassword) || oldPassword != SettingsManager.Current.GetPassword(userType))
                return false;
            SettingsManager.Current.SetPassword(userType, newPassword);
            SettingsManager.Current.Save();
            return true;
        }
    }
}

namespace Torroza.Core.Permissions
{
    public enum PermissionTypes
    {
        UsingRoutes,
        MaintanceMode,
        InstallationMode,
        Workabout,
        Aes,
        AFC
    }

    /// <summary>What each user type may use and see.</summary>
    public class AccessProvider
    {
        public static readonly AccessProvider Current = new AccessProvider();

        public bool GetPermission(PermissionTypes permission)
        {
            // For example, an Administrator is denied only Workabout and an Inkasent gets only
            // UsingRoutes. A Stranger, or any other value, gets nothing.
            switch (User.Current.LoggedUser)
            {
                case UserTypes.Serwisant:
                    return true;
                case UserTypes.Administrator:
                    return permission != PermissionTypes.Workabout;
                case UserTypes.Inkasent:
                    return permission == PermissionTypes.UsingRoutes;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Anything a user may not use is also hidden from them.
        /// </summary>
        public bool GetVisibility(PermissionTypes permission)
        {
            return GetPermission(permission);
        }
    }
}
