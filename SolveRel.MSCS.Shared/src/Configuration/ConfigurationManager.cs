using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;

#pragma warning disable 1591

namespace SolveRel.MSCS.Shared.Configuration
{
    public static class ConfigurationManager
    {
        private const string GLOBAL_CONFIG = "Global";
        private const string LOCAL_CONFIG = "Local";
        private const string APPLICATION_CONFIG = "Application";
        private const string USER_CONFIG = "User";

        private const string CONFIG_FOLDER_NAME = "Configuration";
        private const string USER_CONFIG_FOLDER_NAME = "Users";
        private const string SOLVERELSYSTEMS_FOLDER_NAME = "SolveRel Systems";

        private static readonly object _thisLock = new object();

        private static string _rootFolder;

        /// <summary>
        /// Gets the SolveRel Systems directory in CSIDL_Common_ApplicationData.
        /// </summary>
        public static string RootDirectory
        {
            get
            {
                lock (_thisLock)
                {
                    if (_rootFolder == null)
                    {
                        // The path is built once and cached for the process; the lock keeps
                        // concurrent first calls from racing on the field.
                        _rootFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SOLVERELSYSTEMS_FOLDER_NAME);
                    }
                }
                return _rootFolder;
            }
        }

        private static string ConfigurationFolder
        {
            get { return Path.Combine(RootDirectory, CONFIG_FOLDER_NAME); }
        }

        private static string UserConfigurationFolder
        {
            get { return Path.Combine(ConfigurationFolder, USER_CONFIG_FOLDER_NAME); }
        }

        /// <summary>
        /// This enum is specific to configuration setting files.  It is
        /// used to define the level the file should be saved to.  Global
        /// is where to save the setting to the root of the configuration folder.
        /// Local is where to save the setting to the root folder of the local
        /// machine's configuration folder.  SubFolder is where to store the
        /// configuration file to the subfolder in the configuration folder.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public enum ConfigurationFileType
        {
            Global,
            Local,
            SubFolder
        }

        /// <summary>
        /// This enum is specific to the configuration setting file and to the way that the file
        /// is going to be used.  There are different ways to open a stream with a configuration
        /// file.
        /// </summary>
        private enum ConfigurationFileAccessType
        {
            Read,
            Write
        }

        #region Save Methods

        /// <summary>
        /// Used to save a string setting to the configuration xml file
        /// </summary>
        /// <param name="configFileType">This is the type of configuration setting that the
        /// value is going to be saved as: Global or Local</param>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <param name="value">This is a display format string value to save in the configuration file
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </param>
        public static void SaveSetting(ConfigurationFileType configFileType, string sectionPath, string entryName, string value)
        {
            SaveSetting(configFileType, sectionPath, entryName, value, ConfigurationFolder);
        }

        public static void SaveSetting(ConfigurationFileType configFileType, string sectionPath, string entryName, string value, string configurationFolderPath)
        {
            // The Write stream is opened with FileShare.None and held across load, edit and save,
            // so the read-modify-write is exclusive between processes.
            using (Stream fileStream = LoadConfigurationFile(configFileType, sectionPath, entryName, ConfigurationFileAccessType.Write, configurationFolderPath))
            {
                XmlDocument xdoc = ConfigurationXMLHelper.LoadXmlFromStream(fileStream);
                try
                {
                    XmlNode node = ConfigurationXMLHelper.CreateValue(ref xdoc, AdjustSectionPathForXML(configFileType, sectionPath), entryName);
                    // The value is set as InnerXml, so it must be well-formed XML text; a bare "<"
                    // or "&" raises an exception, which is wrapped as not-saved.
                    node.InnerXml = value;
                    ConfigurationXMLHelper.SaveXmlToStream(fileStream, xdoc);
                }
                catch (Exception e)
                {
                    throw new ConfigurationSettingNotSavedException(configFileType, sectionPath, entryName, e);
                }
            }
        }

        /// <summary>
        /// Used to save a string setting to the configuration xml file
        /// </summary>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <param name="value">This is a display format string value to save in the configuration file
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </param>
        /// <remarks>
        /// Saves the Application setting in an XML file that is shared
        /// by all users on a machine.  The file is stored on the local machine in 
        /// the SolveRel Systems/Configuration folder:
        /// Application.{Section}.Config.xml
        /// where Section is the top level section and has a dot added 
        /// to the end.
        ///
        /// e.g. SolveRel Systems/Configuration/Application.ZCM.Config.xml
        /// </remarks>
        public static void SaveApplicationSetting(string sectionPath, string entryName, string value)
        {
            // The Application file is the user file with no userID; see
            // GetMachineConfigurationFileName.
            SaveUserSetting(null, sectionPath, entryName, value);
        }

        /// <summary>
        /// Used to save a string setting to the configuration xml file
        /// </summary>
        /// <param name="userID">This is the user who's setting should be saved.</param>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <param name="value">This is a display format string value to save in the configuration file
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </param>
        /// <remarks>
        /// Saves the user setting in an XML file such that each
        /// user on a machine gets their own version of the configuration
        /// setting file.  The file is stored on the local machine in 
        /// the SolveRel Systems/Configuration/Users folder:
        /// User.{Section}.{UserID}.Config.xml
        /// where Section is the top level section.
        /// </remarks>
        public static void SaveUserSetting(string userID, string sectionPath, string entryName, string value)
        {
            // Unlike SaveSetting, the section path is used as is; the first section picks the file
            // and the whole path is also created inside it.
            using (Stream fileStream = LoadMachineConfigurationFile(userID, sectionPath, entryName, ConfigurationFileAccessType.Write))
            {
                XmlDocument xdoc = ConfigurationXMLHelper.LoadXmlFromStream(fileStream);
                try
                {
                    XmlNode node = ConfigurationXMLHelper.CreateValue(ref xdoc, sectionPath, entryName);
                    node.InnerXml = value;
                    ConfigurationXMLHelper.SaveXmlToStream(fileStream, xdoc);
                }
                catch (Exception e)
                {
                    throw new UserConfigurationSettingNotSavedException(userID, sectionPath, entryName, e);
                }
            }
        }

        #endregion

        #region Get Methods

        /// <summary>
        /// Used to read a string setting from a local then global configuration xml file
        /// </summary>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        public static string GetSetting(string sectionPath, string entryName)
        {
            return GetSetting(sectionPath, entryName, "", false);
        }

        /// <summary>
        /// Used to read a string setting from a local then global configuration xml file
        /// </summary>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <param name="defaultValue">If a value for the section path and entry name is not found in
        /// either the local or the global configuration files, then this is the default value to
        /// return from the function.</param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        public static string GetSetting(string sectionPath, string entryName, string defaultValue)
        {
            return GetSetting(sectionPath, entryName, defaultValue, true);
        }

        /// <summary>
        /// Local is read first with no default so a miss throws and falls through to Global; only
        /// the Global read applies the caller's default.
        /// </summary>
        private static string GetSetting(string sectionPath, string entryName, string defaultValue, bool bUseDefaultValue)
        {
            try
            {
                return GetSetting(ConfigurationFileType.Local, sectionPath, entryName, defaultValue, false, ConfigurationFolder);
            }
            catch (ConfigurationSettingNotFoundException)
            {
                return GetSetting(ConfigurationFileType.Global, sectionPath, entryName, defaultValue, bUseDefaultValue, ConfigurationFolder);
            }
        }


        /// <summary>
        /// Used to read a string setting from the local or global configuration xml file
        /// </summary>
        /// <param name="configFileType">This is the type of configuration setting that the
        /// value is going to be read from: Global or Local</param>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        public static string GetSetting(ConfigurationFileType configFileType, string sectionPath, string entryName)
        {
            return GetSetting(configFileType, sectionPath, entryName, "", false, ConfigurationFolder);
        }

        /// <summary>
        /// Used to read a string setting from the local or global configuration xml file
        /// </summary>
        /// <param name="configFileType">This is the type of configuration setting that the
        /// value is going to be read from: Global or Local</param>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <param name="defaultValue">If a value for the section path and entry name is not found in
        /// either the local or the global configuration files, then this is the default value to
        /// return from the function.</param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        public static string GetSetting(ConfigurationFileType configFileType, string sectionPath, string entryName, string defaultValue)
        {
            return GetSetting(configFileType, sectionPath, entryName, defaultValue, true, ConfigurationFolder);
        }


        /// <summary>
        /// Used to read a string setting from the local or global configuration xml file
        /// </summary>
        /// <param name="configFileType">This is the type of configuration setting that the
        /// value is going to be read from: Global or Local</param>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <param name="defaultValue">If a value for the section path and entry name is not found in
        /// either the local or the global configuration files, then this is the default value to
        /// return from the function.</param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        public static string GetSetting(ConfigurationFileType configFileType, string sectionPath, string entryName, string defaultValue, string configurationFolderPath)
        {
            return GetSetting(configFileType, sectionPath, entryName, defaultValue, true, configurationFolderPath);
        }


        /// <summary>
        /// Used to locate and read a value from xml
        /// </summary>
        /// <param name="configFileType">This is the type of configuration setting that the
        /// value is going to be read from: Global or Local</param>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <param name="defaultValue">If a value for the section path and entry name is not found in
        /// either the local or the global configuration files, then this is the default value to
        /// return from the function.</param>
        /// <param name="bUseDefault">Passing false for this variable will throw a
        /// ConfigurationSettingNotFoundException if the section path and entry name are not found in
        /// the configuration files.  Passing true will cause the defaultValue passed in to be returned.</param>
        /// <param name="configFolderPath">This is the path to the base configuration folder
        /// where the config files are stored.</param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        private static string GetSetting(ConfigurationFileType configFileType, string sectionPath, string entryName, string defaultValue, bool bUseDefault, string configFolderPath)
        {
            // A missing file is treated the same as a missing entry: return the default or throw
            // not-found.
            try
            {
                using (Stream fileStream = LoadConfigurationFile(configFileType, sectionPath, entryName, ConfigurationFileAccessType.Read, configFolderPath))
                {
                    var xdoc = new XmlDocument();
                    // Clearing the resolver stops the loader from fetching external DTDs or
                    // entities named in the file.
                    xdoc.XmlResolver = null;
                    xdoc.Load(fileStream);
                    XmlNode node = ConfigurationXMLHelper.GetValue(xdoc, AdjustSectionPathForXML(configFileType, sectionPath), entryName);
                    if (node != null)
                    {
                        // InnerXml is returned, so markup stored in a value comes back as markup
                        // and not as escaped text.
                        return node.InnerXml;
                    }
                    else if (bUseDefault)
                    {
                        return defaultValue;
                    }
                    throw new ConfigurationSettingNotFoundException(configFileType, sectionPath, entryName);
                }
            }
            catch (FileNotFoundException)
            {
                if (bUseDefault)
                {
                    return defaultValue;
                }
                throw new ConfigurationSettingNotFoundException(configFileType, sectionPath, entryName);
            }
        }

        /// <summary>
        /// Used to read a string setting from a user or application configuration xml file
        /// </summary>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        public static string GetApplicationSetting(string sectionPath, string entryName)
        {
            return GetUserSetting(null, sectionPath, entryName);
        }

        /// <summary>
        /// Used to read a string setting from a user or application configuration xml file
        /// </summary>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <param name="defaultValue">The value to return if the setting is not found.</param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        public static string GetApplicationSetting(string sectionPath, string entryName, string defaultValue)
        {
            return GetUserSetting(null, sectionPath, entryName, defaultValue);
        }

        /// <summary>
        /// Used to read a string setting from a user or application configuration xml file
        /// </summary>
        /// <param name="userID">This is the user who's setting should be returned.</param>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        public static string GetUserSetting(string userID, string sectionPath, string entryName)
        {
            return GetUserSetting(userID, sectionPath, entryName, null, false);
        }

        /// <summary>
        /// Used to read a string setting from a user or application configuration xml file
        /// </summary>
        /// <param name="userID">This is the user who's setting should be returned.</param>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <param name="defaultValue">The value to return if the setting is not found.</param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        public static string GetUserSetting(string userID, string sectionPath, string entryName, string defaultValue)
        {
            return GetUserSetting(userID, sectionPath, entryName, defaultValue, true);
        }

        /// <summary>
        /// Used to read a string setting from a user or application configuration xml file
        /// </summary>
        /// <param name="userID">This is the user who's setting should be returned.</param>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <param name="defaultValue">The value to return if the setting is not found for the user
        /// or the application.</param>
        /// <param name="bUseDefault">if true then the default value will be used, if the setting is
        /// not found.  If false, then an error will be thrown.</param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        private static string GetUserSetting(string userID, string sectionPath, string entryName, string defaultValue, bool bUseDefault)
        {
            // Lookup order is the user's file, then the Application file, then Local, then Global.
            // When userID is null the second step reads the same Application file again.
            try
            {
                return GetUserSettingWorker(userID, sectionPath, entryName);
            }
            catch (UserConfigurationSettingNotFoundException)
            {
                try
                {
                    return GetUserSettingWorker(null, sectionPath, entryName);
                }
                catch (UserConfigurationSettingNotFoundException)
                {
                    return GetSetting(sectionPath, entryName, defaultValue, bUseDefault);
                }
            }
        }

        /// <summary>
        /// Used to read a string setting from a user or application configuration xml file
        /// </summary>
        /// <param name="userID">This is the user who's setting should be returned.</param>
        /// <param name="sectionPath">
        /// This is the section to store the value in.  e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The sectionPath to store and read the tempValue value would be "code/settings"
        /// </param>
        /// <param name="entryName">
        /// This is the value attribute name e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The entryName to store a string to and read from would be "tempValue".
        /// </param>
        /// <returns>This is a value read from
        /// under the SectionName e.g. the configuration file
        /// CodeSettings.XML with the following data
        /// <Section key="code">
        ///		<Section key="settings">
        ///			<Value name="tempValue" value="aValue"/>
        ///		</section>
        /// </Section>
        /// The value stored from the above XML file would be "aValue".
        /// </returns>
        private static string GetUserSettingWorker(string userID, string sectionPath, string entryName)
        {
            try
            {
                using (Stream fileStream = LoadMachineConfigurationFile(userID, sectionPath, entryName, ConfigurationFileAccessType.Read))
                {
                    var xdoc = new XmlDocument();
                    xdoc.XmlResolver = null;
                    xdoc.Load(fileStream);
                    XmlNode node = ConfigurationXMLHelper.GetValue(xdoc, sectionPath, entryName);
                    if (node != null)
                    {
                        return node.InnerXml;
                    }
                    throw new UserConfigurationSettingNotFoundException(userID, sectionPath, entryName);
                }
            }
            catch (FileNotFoundException)
            {
                throw new UserConfigurationSettingNotFoundException(userID, sectionPath, entryName);
            }
        }

        #endregion // Get Methods

        #region Delete Methods

        /// <summary>
        /// Deletes the configuration file if it is empty of config data.
        /// </summary>
        /// <param name="xDoc">This is the xml document that was just saved.</param>
        /// <param name="fileType">This is the file type of the configuration file to be deleted.</param>
        /// <param name="sectionPath">This is the section path relative to the configuration file type.  The
        /// path passed here is relative to the configuration file type.  So, for both XXX.Config.xml files in both
        /// Local and Subfolder configuration files, the section path would look like:
        /// areaType/areaInstance.  
        /// The first section of the path is used to determine the configuration file name.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void DeleteConfigurationFileIfEmpty(XmlDocument xDoc, ConfigurationFileType fileType, string sectionPath)
        {
            // A document with no root, or a root with no children, counts as empty. Only then is
            // the file removed.
            if (xDoc.DocumentElement == null || !xDoc.DocumentElement.HasChildNodes)
            {
                string[] sections = ConfigurationXMLHelper.SplitSectionPath(sectionPath);
                if (sections.Length == 0)
                {
                    return;
                }
                // This always resolves against the default ConfigurationFolder, whatever folder
                // the setting was loaded from. The whole path is passed, since a SubFolder file is
                // named by its second section.
                string fileName = GetConfigurationFileName(fileType, sectionPath, ConfigurationFolder);
                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }
                try
                {
                    // Any failure to delete is swallowed; an empty settings file left in place is
                    // still readable.
                    File.Delete(fileName);
                }
                catch (DirectoryNotFoundException)
                {
                    // ignore -> get called here for a generic delete, so don't know file path, so can't determine other conditions like
                    // file in use, etc.
                }
                catch (IOException)
                {
                }
                catch (NotSupportedException)
                {
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Function used to delete a setting from the configuration file typefrom a passed
        /// in section path.
        /// </summary>
        /// <param name="configFileType">This is the type of configuration file the 
        /// setting is to be deleted from.</param>
        /// <param name="sectionPath">This is the path to the value to be deleted.
        /// e.g. 
        /// <OverallTypes>
        ///     <GeneralAppSettings>
        ///         <Setting Name="Python3Path" Value="c:\zollconfig\python3.3\python.exe\" />
        ///     </GeneralAppSettings>
        /// </OverallTypes>
        /// Path would be "OverallTypes/GeneralAppSettings" for "Python3Path"
        /// This path is relative to the configFileType.  So if the config file type is Local
        /// the section path would use the above as a base.  If the config file type is SubFolder,
        /// the section path would have the sub folder path as the first step of the sectionPath
        /// e.g. if the configuration file is Maintenance.Config.xml within the Common sub folder,
        /// the sectionPath would be "Common/OverallTypes/GeneralAppSettings"
        /// If the config file type were Global, the configuration file would be
        /// c:\SolveRel\Configuration\Global.Maintenance.Config.xml, and the sectionPath in this
        /// function would be the same as above for a subfolder file type.
        /// </param>
        /// <param name="entryName">This is the setting value that is to be deleted.</param>
        public static void DeleteSetting(ConfigurationFileType configFileType, string sectionPath, string entryName)
        {
            try
            {
                XmlDocument xDoc;
                // Write access opens or creates the file, so a missing file shows up as an empty
                // stream and not as FileNotFoundException.
                using (Stream fileStream = LoadConfigurationFile(configFileType, sectionPath, "", ConfigurationFileAccessType.Write, ConfigurationFolder))
                {
                    // The zero-length file that the open just created is removed again, since a
                    // later read could not parse it.
                    if (fileStream.Length == 0)
                    {
                        // if the file doesn't exist, there is nothing to delete
                        fileStream.Close();
                        File.Delete(GetConfigurationFileName(configFileType, sectionPath, ConfigurationFolder));
                        return;
                    }
                    xDoc = ConfigurationXMLHelper.LoadXmlFromStream(fileStream);
                    ConfigurationXMLHelper.DeleteValue(xDoc, AdjustSectionPathForXML(configFileType, sectionPath), entryName);
                    ConfigurationXMLHelper.SaveXmlToStream(fileStream, xDoc);
                }
                // Runs after the using block so the exclusive handle is released before the file
                // is deleted.
                DeleteConfigurationFileIfEmpty(xDoc, configFileType, sectionPath);
            }
            catch (Exception ex)
            {
                throw new ConfigurationDeleteSettingException(configFileType, sectionPath, entryName, "Failed to delete setting.", ex);
            }
        }


        /// <summary>
        /// deletes a section path
        /// </summary>
        /// <param name="configFileType">This is the type of configuration file the 
        /// setting is to be deleted from.</param>
        /// <param name="sectionPath">This is the path to the value to be deleted.
        /// e.g. 
        /// <OverallTypes>
        ///     <GeneralAppSettings>
        ///         <Setting Name="Python3Path" Value="c:\zollconfig\python3.3\python.exe\" />
        ///     </GeneralAppSettings>
        /// </OverallTypes>
        /// Path would be "OverallTypes/GeneralAppSettings" for "Python3Path"
        /// This path is relative to the configFileType.  So if the config file type is Local
        /// the section path would use the above as a base.  If the config file type is SubFolder,
        /// the section path would have the sub folder path as the first step of the sectionPath
        /// e.g. if the configuration file is Maintenance.Config.xml within the Common sub folder,
        /// the sectionPath would be "Common/OverallTypes/GeneralAppSettings"
        /// If the config file type were Global, the configuration file would be
        /// c:\SolveRel\Configuration\Global.Maintenance.Config.xml, and the sectionPath in this
        /// function would be the same as above for a subfolder file type.
        /// </param>
        public static void DeleteSection(ConfigurationFileType configFileType, string sectionPath)
        {
            try
            {
                XmlDocument xDoc;
                using (Stream fileStream = LoadConfigurationFile(configFileType, sectionPath, "", ConfigurationFileAccessType.Write, ConfigurationFolder))
                {
                    if (fileStream.Length == 0)
                    {
                        // No section to delete if no file; the empty file the open made goes too
                        fileStream.Close();
                        File.Delete(GetConfigurationFileName(configFileType, sectionPath, ConfigurationFolder));
                        return;
                    }
                    xDoc = ConfigurationXMLHelper.LoadXmlFromStream(fileStream);
                    ConfigurationXMLHelper.DeleteSection(xDoc, AdjustSectionPathForXML(configFileType, sectionPath));
                    ConfigurationXMLHelper.SaveXmlToStream(fileStream, xDoc);
                }
                // Delete the configuration file too, if removing the section left it empty.
                DeleteConfigurationFileIfEmpty(xDoc, configFileType, sectionPath);
            }
            catch (Exception ex)
            {
                throw new ConfigurationDeleteSettingException(configFileType, sectionPath, "", "Failed to remove the section.", ex);
            }
        }


        #endregion

        #region Class Helper Functions

        private static Stream LoadConfigurationFile(ConfigurationFileType configFileType, string sectionPath, string entryName, ConfigurationFileAccessType fileAccessType, string configFolderPath)
        {
            string fileName = GetConfigurationFileName(configFileType, sectionPath, configFolderPath);
            FileStream fileStream = null;

            int iterations = 0;
            while (true)
            {
                try
                {
                    // A pending .tpl file beside the settings file forces write access even for a
                    // read, because the merge below rewrites the settings file and then deletes
                    // the template. The replace acts on every ".xml" in the path, not just the
                    // extension.
                    if (File.Exists(fileName.Replace(".xml", Constants.TemplateExtension)))
                    {
                        fileAccessType = ConfigurationFileAccessType.Write;
                    }
                    if (fileAccessType == ConfigurationFileAccessType.Read)
                    {
                        fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    else if (fileAccessType == ConfigurationFileAccessType.Write)
                    {
                        fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                    }
                }
                catch (FileNotFoundException e)
                {
                    // A read rethrows the plain FileNotFoundException so callers can treat a
                    // missing file as a missing setting and fall back to defaults or the next file
                    // level.
                    if (fileAccessType == ConfigurationFileAccessType.Read)
                    {
                        throw;
                    }
                    else
                    {
                        throw new ConfigurationFileException(configFileType, sectionPath, entryName, "Unable to find the configuration file.", e);
                    }
                }
                catch (DirectoryNotFoundException e)
                {
                    // Only a write creates the missing folder; the continue retries the open
                    // without counting against the IOException limit. A read with no folder is a
                    // missing file, like the FileNotFoundException above.
                    if (fileAccessType == ConfigurationFileAccessType.Read)
                    {
                        throw new FileNotFoundException(e.Message, fileName, e);
                    }
                    if (fileAccessType == ConfigurationFileAccessType.Write)
                    {
                        string directory = Path.GetDirectoryName(fileName);
                        if (!Directory.Exists(directory))
                        {
                            Directory.CreateDirectory(directory);
                            continue;
                        }
                    }
                    throw new ConfigurationFileException(configFileType, sectionPath, entryName, "Unable to create or locate the directory.", e);
                }
                catch (IOException e)
                {
                    // Sharing violations from another process holding the file show up as
                    // IOException, so the open is retried up to 201 times with a 5 ms pause, about
                    // one second in all, before giving up.
                    if (iterations <= 200)
                    {
                        iterations = iterations + 1;
                        Thread.Sleep(5);
                    }
                    else
                    {
                        throw new ConfigurationFileException(configFileType, sectionPath, entryName, "Unable to access file.", e);
                    }
                    continue;
                }
                catch (Exception e)
                {
                    throw new ConfigurationFileException(configFileType, sectionPath, entryName, "Failed to load the configuration file.", e);
                }
                // Reached only after a successful open; every failure path either throws or
                // continues the loop.
                break;
            }

            // BEFORE RETURNING THE CONFIG FILE MERGE ANY TEMPLATE FILES IF THEY EXIST
            try
            {
                ConfigurationXMLHelper.MergeTemplate(fileStream, fileName.Replace(".xml", Constants.TemplateExtension));
            }
            catch
            {
                fileStream.Dispose();
                throw;
            }

            return fileStream;
        }

        private static Stream LoadMachineConfigurationFile(string userID, string sectionPath, string entryName, ConfigurationFileAccessType fileAccessType)
        {
            string fileName = GetMachineConfigurationFileName(userID, sectionPath);
            FileStream fileStream = null;

            int iterations = 0;
            while (true)
            {
                try
                {
                    // First make sure that the directory exists
                    if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    }
                }
                catch (Exception e)
                {
                    throw new UserConfigurationFileException(userID, sectionPath, entryName, e);
                }

                try
                {
                    if (fileAccessType == ConfigurationFileAccessType.Read)
                    {
                        fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    else if (fileAccessType == ConfigurationFileAccessType.Write)
                    {
                        fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                    }
                }
                catch (FileNotFoundException e)
                {
                    // As with the general loader, a read passes FileNotFoundException through so
                    // GetUserSettingWorker can turn it into a not-found result.
                    if (fileAccessType == ConfigurationFileAccessType.Read)
                    {
                        throw;
                    }
                    else
                    {
                        throw new UserConfigurationFileException(userID, sectionPath, entryName, e);
                    }
                }
                catch (IOException e)
                {
                    // Same retry budget as LoadConfigurationFile: up to 201 attempts at 5 ms each
                    // for a locked file.
                    if (iterations <= 200)
                    {
                        iterations = iterations + 1;
                        Thread.Sleep(5);
                    }
                    else
                    {
                        throw new UserConfigurationFileException(userID, sectionPath, entryName, e);
                    }

                    continue;
                }
                catch (Exception e)
                {
                    throw new UserConfigurationFileException(userID, sectionPath, entryName, e);
                }
                break;
            }

            return fileStream;
        }

        /// <summary>
        /// Builds the full path from the first section of the path. Example: Global with
        /// "code/settings" gives {folder}\Global.code.Config.xml; SubFolder with "Common/Maint/x"
        /// gives {folder}\Common\Maint.Config.xml, and with just "Common" gives
        /// {folder}\Common\Common.Config.xml.
        /// </summary>
        private static string GetConfigurationFileName(ConfigurationFileType configFileType, string sectionPath, string configFolderPath)
        {
            string subPath = sectionPath;
            string fileLocation = "";
            string fileNamePath = "{0}.{1}.Config.xml";

            string[] sections = ConfigurationXMLHelper.SplitSectionPath(sectionPath);
            if (sections.Length > 0)
            {
                subPath = sections[0];
            }
            switch (configFileType)
            {
                case ConfigurationFileType.Global:
                    fileLocation = GLOBAL_CONFIG;
                    break;
                case ConfigurationFileType.Local:
                    fileLocation = LOCAL_CONFIG;
                    break;
                case ConfigurationFileType.SubFolder:
                    // SubFolder needs at least one section; an empty or all-slash path makes
                    // sections empty and this index throws.
                    fileLocation = sections[0];
                    fileNamePath = Path.Combine("{0}", ((sections.Length > 1) ? sections[1] : sections[0]) + ".Config.xml");
                    break;
            }

            // For SubFolder the format has no {1} placeholder, so subPath is ignored and the name
            // comes from the second section.
            string fileName = String.Format(CultureInfo.InvariantCulture, fileNamePath, fileLocation, subPath);

            return Path.Combine(configFolderPath, fileName);
        }

        /// <summary>
        /// With no user the file is {Configuration}\Application.{first section}.Config.xml; with a
        /// user it is {Configuration}\Users\User.{first section}.{userID}.Config.xml.
        /// </summary>
        private static string GetMachineConfigurationFileName(string userID, string sectionPath)
        {
            string subPath = sectionPath;

            string[] sections = ConfigurationXMLHelper.SplitSectionPath(sectionPath);
            if (sections.Length > 0)
            {
                subPath = sections[0];
            }

            if (string.IsNullOrEmpty(userID))
            {
                return Path.Combine(ConfigurationFolder, string.Format(CultureInfo.InvariantCulture, "{0}.{1}.Config.xml", APPLICATION_CONFIG, subPath));
            }
            {
                return Path.Combine(UserConfigurationFolder, string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.Config.xml", USER_CONFIG, subPath, userID));
            }
        }

        /// <summary>
        /// For SubFolder files the first section names the folder, not an XML element, so it is
        /// stripped before the XPath lookup. Example: "Common/OverallTypes/General" becomes
        /// "OverallTypes/General".
        /// </summary>
        private static string AdjustSectionPathForXML(ConfigurationFileType configFileType, string sectionPath)
        {
            if (configFileType == ConfigurationFileType.SubFolder && sectionPath.Contains(Constants.SectionPathDelimiter))
            {
                string[] sections = ConfigurationXMLHelper.SplitSectionPath(sectionPath);
                // Only the leading "first/" is removed; a later segment with the same name stays.
                return sectionPath.Remove(sectionPath.IndexOf(sections[0] + Constants.SectionPathDelimiter, StringComparison.Ordinal), sections[0].Length + 1);
            }
            return sectionPath;
        }

        #endregion // End Class Helper Functions
    }
}
