/*
 * Authenticates a user with email, password and app name, reports whether map and remote terminal
 * access are granted, and stores or returns credentials as a (name, password, remember-me) tuple.
 * It also exposes a LicenseChanged event.
 */
using System;

namespace Torroza.Models.Models.SonarServer
{
    public interface ISonarServerService
    {
        event EventHandler LicenseChanged;

        bool MapAccessGranted { get; }

        string Email { get; }

        bool RemoteTerminalAccessGranted { get; }

        void Authenticate(string email, string password, string appName, bool rememberMe);

        bool GetMapAccess();

        bool GetRemoteTerminalAccess();

        void Initialize();

        void SetCredentials(string userName, string password, bool rememberMe);

        Tuple<string, string, bool> GetCredentials();
    }
}
