// Stand-in for Shove.DatabaseFactory.FactoryManager (outside library, not served): opens a Factory
// on the database that the appSettings DataProvider (sqlite | mysql | mssql) and ConnectionString
// name. For sqlite, a ConnectionString without "Data Source=" is a file name, taken as it is when
// rooted and otherwise from the site's App_Data folder.
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Xml;

namespace Shove.DatabaseFactory
{
    public class FactoryManager
    {
        private readonly string dataProvider;
        private readonly string connectionString;
        private Factory _factory;

        public FactoryManager()
            : this(AppSetting("DataProvider"), AppSetting("ConnectionString"), AppRoot())
        {
        }

        /// <summary>
        /// Opens the database of the site at sitePath (its web.config settings), or the SQLite file
        /// named by the path.
        /// </summary>
        public FactoryManager(string sitePath)
        {
            if (Directory.Exists(sitePath))
            {
                string provider = null, connection = null;
                string config = Path.Combine(sitePath, "web.config");
                if (File.Exists(config))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(config);
                    XmlElement elem = (XmlElement)doc.SelectSingleNode("//appSettings/add[@key='DataProvider']");
                    provider = elem == null ? null : elem.GetAttribute("value");
                    elem = (XmlElement)doc.SelectSingleNode("//appSettings/add[@key='ConnectionString']");
                    connection = elem == null ? null : elem.GetAttribute("value");
                }
                dataProvider = Normalize(provider);
                connectionString = BuildConnectionString(dataProvider, connection, sitePath);
                return;
            }
            dataProvider = "sqlite";
            connectionString = BuildConnectionString(dataProvider, sitePath, AppRoot());
        }

        private FactoryManager(string provider, string connection, string root)
        {
            dataProvider = Normalize(provider);
            connectionString = BuildConnectionString(dataProvider, connection, root);
        }

        /// <summary>
        /// The appSettings value; read from the application domain's configuration file directly
        /// where the framework resolves the configuration by the calling assembly (Mono in a
        /// secondary application domain) and so finds nothing.
        /// </summary>
        private static string AppSetting(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            if (value == null && File.Exists(file))
            {
                ExeConfigurationFileMap map = new ExeConfigurationFileMap();
                map.ExeConfigFilename = file;
                KeyValueConfigurationElement element = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings[key];
                value = element == null ? null : element.Value;
            }
            return value;
        }

        private static string Normalize(string provider)
        {
            return string.IsNullOrEmpty(provider) ? "sqlite" : provider.Trim().ToLower();
        }

        private static string AppRoot()
        {
            return string.IsNullOrEmpty(HttpRuntime.AppDomainAppPath) ? AppDomain.CurrentDomain.BaseDirectory : HttpRuntime.AppDomainAppPath;
        }

        private static string BuildConnectionString(string provider, string connection, string root)
        {
            if (string.IsNullOrEmpty(connection))
            {
                throw new ConfigurationErrorsException("The appSettings ConnectionString is not set.");
            }
            if (provider != "sqlite" || connection.IndexOf("Data Source", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return connection;
            }
            string file = connection.Replace('\\', Path.DirectorySeparatorChar);
            if (!Path.IsPathRooted(file))
            {
                file = Path.Combine(Path.Combine(root, "App_Data"), file);
            }
            return "Data Source=" + file;
        }

        /// <summary>A new open factory on the first read, the same one after it.</summary>
        public Factory factory
        {
            get
            {
                if (_factory == null)
                {
                    _factory = new Factory(dataProvider, connectionString);
                }
                return _factory;
            }
        }
    }
}
