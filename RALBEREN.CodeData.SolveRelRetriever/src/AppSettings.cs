using System.IO;
using System.Security.Principal;
using System.Collections.Generic;
using System.ComponentModel;
using RALBEREN.CodeData.Parser;
using RALBEREN.CodeData.Resource;
using RALBEREN.CodeData.Utils;   
using SolveRel.MSCS.Shared.Configuration;

/// <summary>
/// Responsible for persisting settings between 
/// runs in both the machine and the user setting stores.  
/// </summary>
public sealed partial class AppSettings
{
    private readonly string _currentUsername = WindowsIdentity.GetCurrent().Name;

    #region Declarations

    private string _configurationDirectory;
    private string _persistanceDirectory;
    private string _exportDirectory;

    #endregion

    #region Constructor

    /// <summary>
    /// Creates a new instance of the AppSettings class.
    /// </summary>
    public AppSettings()
    {
        // MachineName
        string machineDir = Path.Combine(ConfigurationManager.RootDirectory, "Machine");

        // Configuration       
        SetConfigDirectory(Path.Combine(machineDir, "Configuration"));

        // Temporary directory
        SetTempDirectory(Path.GetTempPath());
        Directory.CreateDirectory(GetConfigDirectory());

        // Persistence directory (where we save data between runs)
        SetRecordsDirectory(Path.Combine(machineDir, "Persistence"));
        Directory.CreateDirectory(GetRecordsDirectory());
    }

    #endregion

    #region Directories

    /// <summary>
    /// Gets where configuration data is stored on disk.
    /// </summary>
    public string GetConfigDirectory()
    {
        return _configurationDirectory;
    }

    private void SetConfigDirectory(string value)
    {
        _configurationDirectory = value;
    }

    /// <summary>
    /// Gets where files are persisted on disk.
    /// </summary>
    public string GetRecordsDirectory()
    {
        return _persistanceDirectory;
    }

    private void SetRecordsDirectory(string value)
    {
        _persistanceDirectory = value;
    }

    /// <summary>
    /// Gets the temporary directory.
    /// </summary>
    public string GetTempDirectory()
    {
        return _exportDirectory;
    }

    private void SetTempDirectory(string value)
    {
        _exportDirectory = value;
    }

    #endregion

    #region Private Value Retrieval (Machine Wide)

    /// <summary>
    /// Gets the requested name value pair from the machine settings.
    /// </summary>
    /// <typeparam name="T">Either a simple value or user defined type can be requested as a type and converted to that type.</typeparam>
    /// <param name="name">The user defined name of the setting as saved in the configuration.</param>
    /// <param name="defaultValue">The default value to return if nothing is listed in the configuration.</param>
    /// <param name="obfuscate">Is the value being retrieved obfuscated?</param>
    /// <returns>The value associated with the passed in name.</returns>
    private T GetApplicationSetting<T>(string name, T defaultValue, bool obfuscate)
    {
        try
        {
            string value = ConfigurationManager.GetApplicationSetting("RALBEREN.CodeData", name, defaultValue.ToString());
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            value = System.Web.HttpUtility.UrlDecode(value);
            
            if (obfuscate)
            {
                value = SettingObfuscator.Deobfuscate(value);
            }   
            
            TypeConverter tc = TypeDescriptor.GetConverter(typeof(T));
            if (tc.CanConvertFrom(value.GetType()))
            {
                return (T)tc.ConvertFrom(value);
            }
        }
        catch { }
        return defaultValue;
    }
    #endregion

    #region Private Value Retrieval (User Specific)

    /// <summary>
    /// Gets the requested name value pair from the user settings.
    /// </summary>
    /// <typeparam name="T">Either a simple value or user defined type can be requested as a type and converted to that type.</typeparam>
    /// <param name="name">The user defined name of the setting as saved in the configuration.</param>
    /// <param name="defaultValue">The default value to return if nothing is listed in the configuration.</param>
    /// <param name="obfuscate">Is the value being retrieved obfuscated?</param>
    /// <returns>The value associated with the passed in name.</returns>
    private T GetUserSetting<T>(string name, T defaultValue, bool obfuscate)
    {
        try
        {
            string value = ConfigurationManager.GetUserSetting(_currentUsername, "RALBEREN.CodeData", name, defaultValue.ToString());
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            value = System.Web.HttpUtility.UrlDecode(value);

            if (obfuscate)
            {
                value = SettingObfuscator.Deobfuscate(value);
            }
            
            TypeConverter tc = TypeDescriptor.GetConverter(typeof(T));
            if (tc.CanConvertFrom(value.GetType()))
            {
                return (T)tc.ConvertFrom(value);
            }
        }
        catch { }
        return defaultValue;
    }
    #endregion

    #region Private Value Storage (Machine Wide)
    /// <summary>
    /// Saves the passed in value to the machine configuration.
    /// </summary>
    /// <typeparam name="T">Either a simple value or user defined type can be saved.</typeparam>
    /// <param name="name">The name of the setting being saved.</param>
    /// <param name="value">The value to be saved.</param>
    /// <param name="obfuscate">Does the value being saved need to be obfuscated?</param>
    private void SaveApplicationSetting<T>(string name, T value, bool obfuscate)
    {
        string settingValue = obfuscate ? SettingObfuscator.Obfuscate(value.ToString()) : value.ToString();
        if (settingValue == null)
        {
            settingValue = string.Empty;
        }
        string localValue = settingValue;
        ConfigurationManager.SaveApplicationSetting("RALBEREN.CodeData", name, System.Web.HttpUtility.UrlEncode(localValue));
    }
    #endregion

    #region Private Value Storage (User Specific)

    /// <summary>
    /// Saves the passed in value to the user configuration.
    /// </summary>
    /// <typeparam name="T">Either a simple value or user defined type can be saved.</typeparam>
    /// <param name="name">The name of the setting being saved.</param>
    /// <param name="value">The value to be saved.</param>
    /// <param name="obfuscate">Does the value being saved need to be obfuscated?</param>
    private void SaveUserSetting<T>(string name, T value, bool obfuscate)
    {
        string settingValue = obfuscate ? SettingObfuscator.Obfuscate(value.ToString()) : value.ToString();
        if (settingValue == null)
        {
            settingValue = string.Empty;
        }
        string localValue = settingValue;
        ConfigurationManager.SaveUserSetting(_currentUsername, "RALBEREN.CodeData", name, System.Web.HttpUtility.UrlEncode(localValue));
    }
    #endregion

    #region Settings

    public bool GetEnabled()
    {
        return GetApplicationSetting("PromptUndock", false, false);
    }

    public void SetEnabled(bool value)
    {
        SaveApplicationSetting("PromptUndock", value, false);
    }

    public string GetServerAddress()
    {
        return GetApplicationSetting("ECGHostname", string.Empty, true);
    }

    public void SetServerAddress(string value)
    {
        SaveApplicationSetting("ECGHostname", value, true);
    }

    public string GetLanguageCode()
    {
        return GetApplicationSetting("ECGHostIPAddress", string.Empty, false);
    }

    public void SetLanguageCode(string value)
    {
        SaveApplicationSetting("ECGHostIPAddress", value, false);
    }

    public string GetUserPreference()
    {
        return GetUserSetting("RunNumber", string.Empty, false);
    }

    public void SetUserPreference(string value)
    {
        SaveUserSetting("RunNumber", value, false);
    }

    public bool GetVerbose()
    {
        return GetApplicationSetting("IsCprDisplayed", false, false);
    }

    public void SetVerbose(bool value)
    {
        SaveApplicationSetting("IsCprDisplayed", value, false);
    }

    public string GetOutputFolder()
    {
        return GetApplicationSetting("OutputFolder", "Output", false);
    }

    public void SetOutputFolder(string value)
    {
        SaveApplicationSetting("OutputFolder", value, false);
    }

    public bool GetDebugMode()
    {
        return GetApplicationSetting("UseSerialConnection", false, false);
    }

    public void SetDebugMode(bool value)
    {
        SaveApplicationSetting("UseSerialConnection", value, false);
    }

    public int GetBaudRate()
    {
        return GetApplicationSetting("BaudRate", 115200, false);
    }

    public void SetBaudRate(int value)
    {
        SaveApplicationSetting("BaudRate", value.ToString(), false);
    }

    public string GetPortName()
    {
        return GetApplicationSetting("ComPort", "COM1", false);
    }

    public void SetPortName(string value)
    {
        SaveApplicationSetting("ComPort", value, false);
    }

    public int GetPollInterval()
    {
        return GetApplicationSetting("PortSize", 269287424, false);
    }

    public void SetPollInterval(int value)
    {
        SaveApplicationSetting("PortSize", value.ToString(), false);
    }

    public bool GetAutoSave()
    {
        return GetApplicationSetting("UseWireless", false, false);
    }

    public void SetAutoSave(bool value)
    {
        SaveApplicationSetting("UseWireless", value, false);
    }

    public int GetRetryCount()
    {
        return GetApplicationSetting("WirelessSecurity", 0x01, false);
    }

    public void SetRetryCount(int value)
    {
        SaveApplicationSetting("WirelessSecurity", value.ToString(), false);
    }

    public int GetDataRate()
    {
        return GetApplicationSetting("DataRate", 115200, false);
    }

    public void SetDataRate(int value)
    {
        SaveApplicationSetting("DataRate", value.ToString(), false);
    }

    public bool GetPrintEnabled()
    {
        return GetApplicationSetting("PrintEnabled", "No", false) == "Yes";
    }

    public void SetPrintEnabled(bool value)
    {
        SaveApplicationSetting("PrintEnabled", value ? "Yes" : "No", false);
    }

    public string GetRunNumber()
    {
        return GetApplicationSetting("DefaultRunNumber", Resources.RunNumber, false);
    }

    public void SetRunNumber(string value)
    {
        SaveApplicationSetting("DefaultRunNumber", value, false);
    }

    public bool GetIsLocked()
    {
        return GetApplicationSetting("SaveRunNumber", false, false);
    }

    public void SetIsLocked(bool value)
    {
        SaveApplicationSetting("SaveRunNumber", value, false);
    }

    public string GetCaseId()
    {
        return GetApplicationSetting("CaseId", Resources.CaseId, false);
    }

    public void SetCaseId(string value)
    {
        SaveApplicationSetting("CaseId", value, false);
    }

    public bool GetIsArchived()
    {
        return GetApplicationSetting("SaveCaseId", false, false);
    }

    public void SetIsArchived(bool value)
    {
        SaveApplicationSetting("SaveCaseId", value, false);
    }

    /// <summary>
    /// Gets the first name.
    /// </summary>
    public string GetFirstName()
    {
        return GetApplicationSetting("FirstName", Resources.FirstName, false);
    }

    /// <summary>
    /// Sets the first name.
    /// </summary>
    public void SetFirstName(string value)
    {
        SaveApplicationSetting("FirstName", value, false);
    }

    public bool GetIsVerified()
    {
        return GetApplicationSetting("SaveFirstName", false, false);
    }

    public void SetIsVerified(bool value)
    {
        SaveApplicationSetting("SaveFirstName", value, false);
    }

    /// <summary>
    /// Gets the last name.
    /// </summary>
    public string GetLastName()
    {
        return GetApplicationSetting("LastName", Resources.LastName, false);
    }

    /// <summary>
    /// Sets the last name.
    /// </summary>
    public void SetLastName(string value)
    {
        SaveApplicationSetting("LastName", value, false);
    }

    public bool GetIsExported()
    {
        return GetApplicationSetting("SaveLastName", false, false);
    }

    public void SetIsExported(bool value)
    {
        SaveApplicationSetting("SaveLastName", value, false);
    }

    public bool GetIsPrinted()
    {
        return GetApplicationSetting("IsPrinted", false, false);
    }

    public void SetIsPrinted(bool value)
    {
        SaveApplicationSetting("IsPrinted", value, false);
    }

    public string GetNotes()
    {
        return GetApplicationSetting("ChangeRalberenInfo", string.Empty, false);
    }

    public void SetNotes(string value)
    {
        SaveApplicationSetting("ChangeRalberenInfo", value, false);
    }

    public bool GetIsReviewed()
    {
        return GetApplicationSetting("IsReviewed", false, false);
    }

    public void SetIsReviewed(bool value)
    {
        SaveApplicationSetting("IsReviewed", value, false);
    }

    public string GetReportTitle()
    {
        return GetApplicationSetting("ReportTitle", "Report", false);
    }

    public void SetReportTitle(string value)
    {
        SaveApplicationSetting("ReportTitle", value, false);
    }

    public bool GetShowSummary()
    {
        return GetApplicationSetting("ShowSummary", false, false);
    }

    public void SetShowSummary(bool value)
    {
        SaveApplicationSetting("ShowSummary", value, false);
    }

    public string GetFooterText()
    {
        return GetApplicationSetting("FooterText", "Footer", false);
    }

    public void SetFooterText(string value)
    {
        SaveApplicationSetting("FooterText", value, false);
    }

    /// <summary>
    /// Reads the notes file from the configuration directory; empty if it cannot be read.
    /// </summary>
    public string ReadNotesFile()
    {
        string text = string.Empty;
        string file = Path.Combine(GetConfigDirectory(), "notes.txt");
        try
        {
            text = File.ReadAllText(file);
        }
        catch { }
        return text;
    }

    /// <summary>
    /// Writes the notes file to the configuration directory.
    /// </summary>
    public void WriteNotesFile(string value)
    {
        File.WriteAllText(Path.Combine(GetConfigDirectory(), "notes.txt"), value);
    }

    public OperatingMode GetSelectedMode()
    {
        return GetUserSetting("SelectedMode", default(OperatingMode), false);
    }

    public void SetSelectedMode(OperatingMode value)
    {
        SaveUserSetting("SelectedMode", value, false);
    }

    public string GetLayoutName()
    {
        return GetUserSetting("LayoutName", "Default", false);
    }

    public void SetLayoutName(string value)
    {
        SaveUserSetting("LayoutName", value, false);
    }

    public bool GetIsActive()
    {
        return GetApplicationSetting("PersistenceEnabled", true, false);
    }

    public void SetIsActive(bool value)
    {
        SaveApplicationSetting("PersistenceEnabled", value, false);
    }

    public bool GetIsHidden()
    {
        return GetApplicationSetting("Logging", false, false);
    }

    public void SetIsHidden(bool value)
    {
        SaveApplicationSetting("Logging", value, false);
    }

    public bool GetIsSynced()
    {
        return GetApplicationSetting("WebViewEnabled", false, false);
    }

    public void SetIsSynced(bool value)
    {
        SaveApplicationSetting("WebViewEnabled", value, false);
    }

    public bool GetIsCompressed()
    {
        return GetApplicationSetting("FileOpenOnLaunch", false, false);
    }

    public void SetIsCompressed(bool value)
    {
        SaveApplicationSetting("FileOpenOnLaunch", value, false);
    }

    public bool GetIsSecure()
    {
        return GetApplicationSetting("IsSecure", false, false);
    }

    public void SetIsSecure(bool value)
    {
        SaveApplicationSetting("IsSecure", value, false);
    }

    /// <summary>
    /// Gets the transfer server.
    /// </summary>
    public string GetHostName()
    {
        return GetApplicationSetting("TransferServer", string.Empty, false);
    }

    /// <summary>
    /// Sets the transfer server.
    /// </summary>
    public void SetHostName(string value)
    {
        SaveApplicationSetting("TransferServer", value, false);
    }

    /// <summary>
    /// Gets the port for the transfer server.  Ex: 443
    /// </summary>
    public int GetPort()
    {
        return GetApplicationSetting("Port", 443, false);
    }

    /// <summary>
    /// Sets the port for the transfer server.
    /// </summary>
    public void SetPort(int value)
    {
        SaveApplicationSetting("Port", value, false);
    }

    /// <summary>
    /// Gets the UNC path for files.
    /// </summary>
    public string GetUserLabel()
    {
        return GetApplicationSetting("UncPath", string.Empty, false);
    }

    /// <summary>
    /// Sets the UNC path for files.
    /// </summary>
    public void SetUserLabel(string value)
    {
        SaveApplicationSetting("UncPath", value, false);
    }

    public string GetContactEmail()
    {
        return GetApplicationSetting("ContactEmail", string.Empty, false);
    }

    public void SetContactEmail(string value)
    {
        SaveApplicationSetting("ContactEmail", value, false);
    }

    public bool GetIsAdvanced()
    {
        return GetUserSetting("IsAdvanced", false, false);
    }

    public void SetIsAdvanced(bool value)
    {
        SaveUserSetting("IsAdvanced", value, false);
    }

    /// <summary>
    /// Gets the type of connection established to communicate with the defibrillator.
    /// </summary>
    public ConnectAction GetAnalysisMode()
    {
        return GetApplicationSetting("LastUsedConnectionType", ConnectAction.Prompt, false);
    }

    /// <summary>
    /// Sets the type of connection to use.
    /// </summary>
    /// <param name="value">the connection type to use.</param>
    public void SetAnalysisMode(ConnectAction value)
    {
        SaveApplicationSetting("LastUsedConnectionType", value, false);
    }

    /// <summary>
    /// Gets the defib type.
    /// </summary>
    public DefibType GetDefibType()
    {
        return GetApplicationSetting("DefibType", DefibType.PCRSeries5, false);
    }

    /// <summary>
    /// Sets the defib type.
    /// </summary>
    public void SetDefibType(DefibType value)
    {
        SaveApplicationSetting("DefibType", value, false);
    }

    /// <summary>
    /// Gets a value indicating whether to use medical control.
    /// </summary>
    public bool GetIsMonitored()
    {
        return GetApplicationSetting("UseMedicalControl", false, false);
    }

    /// <summary>
    /// Sets a value indicating whether to use medical control.
    /// </summary>
    public void SetIsMonitored(bool value)
    {
        SaveApplicationSetting("UseMedicalControl", value, false);
    }

    public string GetDisplayName()
    {
        return GetApplicationSetting("DisplayName", string.Empty, true);
    }

    public void SetDisplayName(string value)
    {
        SaveApplicationSetting("DisplayName", value, true);
    }

    /// <summary>
    /// Gets the list of most recently opened case numbers.
    /// </summary>
    public List<string> GetRecentFiles()
    {
        string file = Path.Combine(GetRecordsDirectory(), "recentCaseNumbers.xml");
        if (File.Exists(file))
        {
            string xml = File.ReadAllText(file);
            if (!string.IsNullOrEmpty(xml))
            {
                return SerializationUtils<List<string>>.FromXml(xml);
            }
            else
            {
                return new List<string>();
            }
        }
        else
        {
            return new List<string>();
        }
    }

    /// <summary>
    /// Sets the list of most recently opened case numbers.
    /// </summary>
    public void SetRecentFiles(List<string> value)
    {
        string file = Path.Combine(GetRecordsDirectory(), "recentCaseNumbers.xml");
        string data = SerializationUtils<List<string>>.ToXml(value);
        File.WriteAllText(file, data);
    }

    /// <summary>
    /// Gets the previous file path.
    /// </summary>
    public string GetThemeName()
    {
        return GetUserSetting("PreviousFilePath", string.Empty, true);
    }

    /// <summary>
    /// Sets the previous file path.
    /// </summary>
    public void SetThemeName(string value)
    {
        SaveUserSetting("PreviousFilePath", value, true);
    }

    /// <summary>
    /// Gets the previous file name.
    /// </summary>
    public string GetFontName()
    {
        return GetUserSetting("PreviousFileName", string.Empty, true);
    }

    /// <summary>
    /// Sets the previous file name.
    /// </summary>
    public void SetFontName(string value)
    {
        SaveUserSetting("PreviousFileName", value, true);
    }

    public string GetCulture()
    {
        return GetUserSetting("LastOpenedServer", string.Empty, true);
    }

    public void SetCulture(string value)
    {
        SaveUserSetting("LastOpenedServer", value, true);
    }

    /// <summary>
    /// Gets the ePCR Export data location.
    /// </summary>
    public string GetTimeZone()
    {
        return GetUserSetting("EpcrExportData", string.Empty, true);
    }

    /// <summary>
    /// Sets the ePCR Export data location.
    /// </summary>
    public void SetTimeZone(string value)
    {
        SaveUserSetting("EpcrExportData", value, true);
    }

    /// <summary>
    /// Gets the last directory used.
    /// </summary>
    public string GetTemplateName()
    {
        return GetUserSetting("LastDirectoryUsed", string.Empty, true);
    }

    /// <summary>
    /// Sets the last directory used.
    /// </summary>
    public void SetTemplateName(string value)
    {
        SaveUserSetting("LastDirectoryUsed", value, true);
    }

    /// <summary>
    /// Gets a value indicating whether to enable parsing statistics.
    /// </summary>
    public bool GetIsLoggingEnabled()
    {
        return GetApplicationSetting("EnableParsingStatistics", false, true);
    }

    /// <summary>
    /// Sets a value indicating whether to enable parsing statistics.
    /// </summary>
    public void SetIsLoggingEnabled(bool value)
    {
        SaveApplicationSetting("EnableParsingStatistics", value, true);
    }

    /// <summary>
    /// Gets the parsing statistics url.
    /// </summary>
    public string GetSecondaryHost()
    {
        return GetUserSetting("ParsingStatisticsUrl", string.Empty, false);
    }

    /// <summary>
    /// Sets the parsing statistics url.
    /// </summary>
    public void SetSecondaryHost(string value)
    {
        SaveUserSetting("ParsingStatisticsUrl", value, false);
    }

    public bool GetIsBackupEnabled()
    {
        return GetApplicationSetting("IsBackupEnabled", false, false);
    }

    public void SetIsBackupEnabled(bool value)
    {
        SaveApplicationSetting("IsBackupEnabled", value, false);
    }

    public string GetBackupPath()
    {
        return GetApplicationSetting("BackupPath", string.Empty, true);
    }

    public void SetBackupPath(string value)
    {
        SaveApplicationSetting("BackupPath", value, true);
    }

    #endregion
}
