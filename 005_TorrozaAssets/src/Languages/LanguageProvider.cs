/*
 * Exposes LanguageManager.Current for indexer lookups, plus a static lookup that returns the key
 * in upper case when no manager is available.
 */
namespace Torroza.Assets.Languages
{
    public class LanguageProvider
    {

        public LanguageManager LanguageManager => LanguageManager.Current;

        public static string GetString(string resourceKey)
        {
            if (Languages.LanguageManager.Current != null)
                return Languages.LanguageManager.Current.GetString(resourceKey);
            return resourceKey.ToUpper();
        }

        public string this[string key] => LanguageManager.GetString(key);
    }
}
