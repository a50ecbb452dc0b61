/*
 * Static checks of the running Windows version against fixed version bounds, and of whether the
 * current Windows user is in the built-in Administrators role; the updater uses them to gate
 * startup and to decide on elevation.
 */
using System;
using System.Security.Principal;

namespace AT.Updater {
  public class OSInfo {
    public static Boolean IsWindowsXpOrHigher() {
      return Environment.OSVersion.Version >= new Version(5, 1);
    }

    public static Boolean IsWindowsXp() {
      return Environment.OSVersion.Version >= new Version(5, 1) && Environment.OSVersion.Version <= new Version(5, 2);
    }

    public static Boolean IsWindows8() {
      return Environment.OSVersion.Version >= new Version(6, 2) && Environment.OSVersion.Version <= new Version(6, 3);
    }

    /// <summary>
    /// Any failure to get the identity or check the role, including access errors, yields false
    /// rather than an exception, so callers treat it as not an administrator.
    /// </summary>
    public static Boolean IsUserAdministrator() {
      try {

        WindowsIdentity identity = WindowsIdentity.GetCurrent();

        if (identity == null) {
          return false;
        }

        var principal = new WindowsPrincipal(identity);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);

      } catch (UnauthorizedAccessException) {
        return false;
      } catch (Exception) {
        return false;
      }
    }
  }
}
