using System;
using System.Configuration;

namespace SYRIVO.Sdk.Core
{
    /// <summary>
    /// Reads the settings of the running application
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Resolves the endpoint of a service from the appSettings entry of the same name in the
        /// running application's configuration file
        /// </summary>
        /// <param name="serviceName">the name of the appSettings entry</param>
        /// <returns>the value of the entry, or null when there is none</returns>
        public static string resolveServiceEndpoint(string serviceName)
        {
            // The file is opened by its path, because under Mono ConfigurationManager.AppSettings
            // reads an empty web configuration once System.Web.Services has been loaded.
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            System.Configuration.Configuration configuration =
                ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            KeyValueConfigurationElement entry = configuration.AppSettings.Settings[serviceName];
            return entry == null ? null : entry.Value;
        }
    }
}
