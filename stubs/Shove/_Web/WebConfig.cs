// Stand-in for Shove._Web.WebConfig (outside library, not served): reads the application's
// appSettings (web.config, or the program's .config file).
using System.Configuration;

namespace Shove._Web
{
    public class WebConfig
    {
        /// <summary>The appSettings value of key, or "" when the key is not set.</summary>
        public static string GetAppSettingsString(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            return value ?? "";
        }
    }
}
