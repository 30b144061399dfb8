/*
 * Gives each settings screen its values in the shape it calls them: properties for the 12-lead
 * screen and NetworkSettingsForm, getter and Update pairs for SettingsForm, Get and Set pairs for
 * DefibSettingsForm, and read-only title and required lookups for CaseEntryForm. Nearly every
 * member passes straight to GetApplicationSetting or SaveApplicationSetting with a fixed key, a
 * default that is read back while nothing is stored, and a third flag. That flag is true only for
 * the patient names and id, the passwords and CryptoPassword. Members that share a key share one
 * stored value, so a change made through one caller shows through the other. Nothing is cached in
 * this file, and each read calls the helper again.
 */
using System.Collections.Generic;
using System.IO;
using RALBEREN.CodeData.Parser;
using RALBEREN.CodeData.Transfer;

/// <summary>
/// The settings in the forms their callers use: the 12-lead screen's properties, SettingsForm's
/// X()/UpdateX(), DefibSettingsForm's GetX/SetX and CaseEntryForm's XTitle()/XRequired(). Where an
/// existing pair of AppSettings.cs stores the same key, the member goes through it; the rest are
/// stored by the same helpers under keys named after them.
/// </summary>
public sealed partial class AppSettings
{
    #region Control12LeadSubmission

    /// <summary>
    /// Reads false until a value has been saved under this key.
    /// </summary>
    public bool AutoRelay
    {
        get { return GetApplicationSetting("AutoRelay", false, false); }
        set { SaveApplicationSetting("AutoRelay", value, false); }
    }

    /// <summary>The reports submitted so far; null clears the list.</summary>
    public List<string> SubmittedFiles
    {
        // The getter never hands back null: a missing list comes back as a new empty list, so
        // callers can enumerate it without a check. Adding to that new list stores nothing, so
        // changes are kept by assigning the list back through the setter.
        get { return GetRecentFiles() ?? new List<string>(); }
        set { SetRecentFiles(value ?? new List<string>()); }
    }

    /// <summary>
    /// Shares the value kept by GetDefibType/SetDefibType, so this property and any caller of that
    /// pair see the same monitor type.
    /// </summary>
    public DefibType PatientMonitorType
    {
        get { return GetDefibType(); }
        set { SetDefibType(value); }
    }

    /// <summary>Where Connect defib takes a patient monitor's reports from: Bluetooth or FilePath.</summary>
    public ConnectAction PatientMonitorSourceType
    {
        // Bluetooth is the value read until another has been saved.
        get { return GetApplicationSetting("PatientMonitorSourceType", ConnectAction.Bluetooth, false); }
        set { SaveApplicationSetting("PatientMonitorSourceType", value, false); }
    }

    /// <summary>
    /// The address and port go through GetServerAddress/SetServerAddress and GetPort/SetPort, so
    /// the 12-lead screen edits the values kept by those existing pairs.
    /// </summary>
    public string ServerAddress
    {
        get { return GetServerAddress(); }
        set { SetServerAddress(value); }
    }

    public int ServerPort
    {
        get { return GetPort(); }
        set { SetPort(value); }
    }

    public bool IsEndPointSet
    {
        // Derived, not stored: with the empty-string default an unset address reads false, and any
        // non-empty text, even a single space, reads true. It changes only when EndPointAddressIP
        // is assigned.
        get { return !string.IsNullOrEmpty(EndPointAddressIP); }
    }

    public string EndPointAddressIP
    {
        get { return GetApplicationSetting("EndPointAddressIP", string.Empty, false); }
        set { SaveApplicationSetting("EndPointAddressIP", value, false); }
    }

    public string PatientFirstName
    {
        // The patient name and id values pass true as the third argument, unlike the device and
        // endpoint values around them.
        get { return GetApplicationSetting("PatientFirstName", string.Empty, true); }
        set { SaveApplicationSetting("PatientFirstName", value, true); }
    }

    public string PatientLastName
    {
        get { return GetApplicationSetting("PatientLastName", string.Empty, true); }
        set { SaveApplicationSetting("PatientLastName", value, true); }
    }

    public string PatientMiddleName
    {
        get { return GetApplicationSetting("PatientMiddleName", string.Empty, true); }
        set { SaveApplicationSetting("PatientMiddleName", value, true); }
    }

    public string PatientId
    {
        get { return GetApplicationSetting("PatientId", string.Empty, true); }
        set { SaveApplicationSetting("PatientId", value, true); }
    }

    public bool UseXSeriesStaticIP
    {
        // RetrieveFromXSeries uses XSeriesStaticIP only while this is true; with the default false
        // it asks the user to pick a device instead.
        get { return GetApplicationSetting("UseXSeriesStaticIP", false, false); }
        set { SaveApplicationSetting("UseXSeriesStaticIP", value, false); }
    }

    public string XSeriesStaticIP
    {
        get { return GetApplicationSetting("XSeriesStaticIP", string.Empty, false); }
        set { SaveApplicationSetting("XSeriesStaticIP", value, false); }
    }

    /// <summary>The baud rate of the patient monitor's Bluetooth serial port.</summary>

    public int PatientMonitorBluetoothSetting
    {
        // 115200 is also the default for BitRate, DeviceBitRate and InfraredBaudRate, but each is
        // kept under its own key, so changing one leaves the others unchanged.
        get { return GetApplicationSetting("PatientMonitorBluetoothSetting", 115200, false); }
        set { SaveApplicationSetting("PatientMonitorBluetoothSetting", value, false); }
    }

    /// <summary>The folder the patient monitor writes its reports to.</summary>

    public string PatientMonitorFilePath
    {
        get { return GetApplicationSetting("PatientMonitorFilePath", string.Empty, false); }
        set { SaveApplicationSetting("PatientMonitorFilePath", value, false); }
    }

    /// <summary>Which files in that folder are reports (a file name pattern).</summary>

    public string PatientMonitorFileSetting
    {
        // The default "*" matches every file name in the folder.
        get { return GetApplicationSetting("PatientMonitorFileSetting", "*", false); }
        set { SaveApplicationSetting("PatientMonitorFileSetting", value, false); }
    }

    public string UserName
    {
        get { return GetApplicationSetting("UserName", string.Empty, false); }
        set { SaveApplicationSetting("UserName", value, false); }
    }

    public string Password
    {
        // Uses the key "Password" with the same flag as GetPassword/SetPassword below, so the
        // 12-lead screen and DefibSettingsForm edit one stored password.
        get { return GetApplicationSetting("Password", string.Empty, true); }
        set { SaveApplicationSetting("Password", value, true); }
    }

    #endregion

    #region NetworkSettingsForm

    public string ProfileName
    {
        // These seven values are what EditNetworkSettings copies into NetworkSettingsForm before
        // it opens and copies back after OK.
        get { return GetApplicationSetting("ProfileName", string.Empty, false); }
        set { SaveApplicationSetting("ProfileName", value, false); }
    }

    public string NetworkName
    {
        get { return GetApplicationSetting("NetworkName", string.Empty, false); }
        set { SaveApplicationSetting("NetworkName", value, false); }
    }

    public string NetworkPassword
    {
        get { return GetApplicationSetting("NetworkPassword", string.Empty, true); }
        set { SaveApplicationSetting("NetworkPassword", value, true); }
    }

    public NetworkSecurityType SecurityType
    {
        // With nothing saved this reads the enum's zero value, default(NetworkSecurityType).
        get { return GetApplicationSetting("SecurityType", default(NetworkSecurityType), false); }
        set { SaveApplicationSetting("SecurityType", value, false); }
    }

    public bool OpenSelected
    {
        // Unlike KeySelected, this reads true until saved, so before any save the network form is
        // given the open choice selected.
        get { return GetApplicationSetting("OpenSelected", true, false); }
        set { SaveApplicationSetting("OpenSelected", value, false); }
    }

    public bool KeySelected
    {
        get { return GetApplicationSetting("KeySelected", false, false); }
        set { SaveApplicationSetting("KeySelected", value, false); }
    }

    public string Passphrase
    {
        get { return GetApplicationSetting("Passphrase", string.Empty, false); }
        set { SaveApplicationSetting("Passphrase", value, false); }
    }

    #endregion

    #region SettingsForm

    public bool AddsYear()
    {
        // Each SettingsForm value is a getter named after its key plus an Update method that saves
        // that same key; the getter's default is what the form shows before the first save.
        return GetApplicationSetting("AddsYear", false, false);
    }

    public void UpdateAddsYear(bool value)
    {
        SaveApplicationSetting("AddsYear", value, false);
    }

    public string Year()
    {
        // The year is kept as text, and the empty default means none has been set.
        return GetApplicationSetting("Year", string.Empty, false);
    }

    public void UpdateYear(string value)
    {
        SaveApplicationSetting("Year", value, false);
    }

    public int BitRate()
    {
        return GetApplicationSetting("BitRate", 115200, false);
    }

    public void UpdateBitRate(int value)
    {
        SaveApplicationSetting("BitRate", value, false);
    }

    public int DeviceBitRate()
    {
        return GetApplicationSetting("DeviceBitRate", 115200, false);
    }

    public void UpdateDeviceBitRate(int value)
    {
        SaveApplicationSetting("DeviceBitRate", value, false);
    }

    public string CryptoPassword()
    {
        return GetApplicationSetting("CryptoPassword", string.Empty, true);
    }

    public void UpdateCryptoPassword(string value)
    {
        SaveApplicationSetting("CryptoPassword", value, true);
    }

    public string CustomField1Caption()
    {
        return GetApplicationSetting("CustomField1Caption", string.Empty, false);
    }

    public void UpdateCustomField1Caption(string value)
    {
        SaveApplicationSetting("CustomField1Caption", value, false);
    }

    public string CustomField2Caption()
    {
        return GetApplicationSetting("CustomField2Caption", string.Empty, false);
    }

    public void UpdateCustomField2Caption(string value)
    {
        SaveApplicationSetting("CustomField2Caption", value, false);
    }

    public string CustomField3Caption()
    {
        return GetApplicationSetting("CustomField3Caption", string.Empty, false);
    }

    public void UpdateCustomField3Caption(string value)
    {
        SaveApplicationSetting("CustomField3Caption", value, false);
    }

    public string CustomField4Caption()
    {
        return GetApplicationSetting("CustomField4Caption", string.Empty, false);
    }

    public void UpdateCustomField4Caption(string value)
    {
        SaveApplicationSetting("CustomField4Caption", value, false);
    }

    public bool CustomField1Option()
    {
        return GetApplicationSetting("CustomField1Option", false, false);
    }

    public void UpdateCustomField1Option(bool value)
    {
        SaveApplicationSetting("CustomField1Option", value, false);
    }

    public bool CustomField2Option()
    {
        return GetApplicationSetting("CustomField2Option", false, false);
    }

    public void UpdateCustomField2Option(bool value)
    {
        SaveApplicationSetting("CustomField2Option", value, false);
    }

    public bool CustomField3Option()
    {
        return GetApplicationSetting("CustomField3Option", false, false);
    }

    public void UpdateCustomField3Option(bool value)
    {
        SaveApplicationSetting("CustomField3Option", value, false);
    }

    public bool CustomField4Option()
    {
        return GetApplicationSetting("CustomField4Option", false, false);
    }

    public void UpdateCustomField4Option(bool value)
    {
        SaveApplicationSetting("CustomField4Option", value, false);
    }

    public bool CustomFieldsOption()
    {
        return GetApplicationSetting("CustomFieldsOption", false, false);
    }

    public void UpdateCustomFieldsOption(bool value)
    {
        SaveApplicationSetting("CustomFieldsOption", value, false);
    }

    public bool UsesCustomFields()
    {
        return GetApplicationSetting("UsesCustomFields", false, false);
    }

    public void UpdateUsesCustomFields(bool value)
    {
        SaveApplicationSetting("UsesCustomFields", value, false);
    }

    public string Destination()
    {
        return GetApplicationSetting("Destination", string.Empty, false);
    }

    public void UpdateDestination(string value)
    {
        SaveApplicationSetting("Destination", value, false);
    }

    public bool SendsEmail()
    {
        return GetApplicationSetting("SendsEmail", false, false);
    }

    public void UpdateSendsEmail(bool value)
    {
        SaveApplicationSetting("SendsEmail", value, false);
    }

    public string ExportFormat()
    {
        return GetApplicationSetting("ExportFormat", string.Empty, false);
    }

    public void UpdateExportFormat(string value)
    {
        SaveApplicationSetting("ExportFormat", value, false);
    }

    public bool UsesExportFormat()
    {
        return GetApplicationSetting("UsesExportFormat", false, false);
    }

    public void UpdateUsesExportFormat(bool value)
    {
        SaveApplicationSetting("UsesExportFormat", value, false);
    }

    public bool ExportsWithMonitor()
    {
        return GetApplicationSetting("ExportsWithMonitor", false, false);
    }

    public void UpdateExportsWithMonitor(bool value)
    {
        SaveApplicationSetting("ExportsWithMonitor", value, false);
    }

    public string LogIP()
    {
        return GetApplicationSetting("LogIP", string.Empty, false);
    }

    public void UpdateLogIP(string value)
    {
        SaveApplicationSetting("LogIP", value, false);
    }

    public string FlashCardSize()
    {
        // The card size is text carrying a unit ("512K" by default), while FlashMemorySize is a
        // separate integer key that reads 0 until saved.
        return GetApplicationSetting("FlashCardSize", "512K", false);
    }

    public void UpdateFlashCardSize(string value)
    {
        SaveApplicationSetting("FlashCardSize", value, false);
    }

    public int FlashMemorySize()
    {
        return GetApplicationSetting("FlashMemorySize", 0, false);
    }

    public void UpdateFlashMemorySize(int value)
    {
        SaveApplicationSetting("FlashMemorySize", value, false);
    }

    public int Language()
    {
        // Reads 1 until saved; the number is stored as given, with no range check here.
        return GetApplicationSetting("Language", 1, false);
    }

    public void UpdateLanguage(int value)
    {
        SaveApplicationSetting("Language", value, false);
    }

    public string RecipientList()
    {
        return GetApplicationSetting("RecipientList", string.Empty, false);
    }

    public void UpdateRecipientList(string value)
    {
        SaveApplicationSetting("RecipientList", value, false);
    }

    public bool UsesRecipientList()
    {
        return GetApplicationSetting("UsesRecipientList", false, false);
    }

    public void UpdateUsesRecipientList(bool value)
    {
        SaveApplicationSetting("UsesRecipientList", value, false);
    }

    public bool SaveBluetoothSelection()
    {
        return GetApplicationSetting("SaveBluetoothSelection", false, false);
    }

    public void UpdateSaveBluetoothSelection(bool value)
    {
        SaveApplicationSetting("SaveBluetoothSelection", value, false);
    }

    public bool SaveShowData()
    {
        return GetApplicationSetting("SaveShowData", false, false);
    }

    public void UpdateSaveShowData(bool value)
    {
        SaveApplicationSetting("SaveShowData", value, false);
    }

    public bool SavesColumnOrder()
    {
        return GetApplicationSetting("SavesColumnOrder", false, false);
    }

    public void UpdateSavesColumnOrder(bool value)
    {
        SaveApplicationSetting("SavesColumnOrder", value, false);
    }

    public bool IsCryptoRequired()
    {
        // The key is the getter's name "IsCryptoRequired" and not the Update method's, so
        // UpdateCryptoRequired and IsCryptoRequired meet on one value. UpdateImportOnlyOneECG
        // likewise saves under "ImportsOnlyOneECG".
        return GetApplicationSetting("IsCryptoRequired", false, false);
    }

    public void UpdateCryptoRequired(bool value)
    {
        SaveApplicationSetting("IsCryptoRequired", value, false);
    }

    public bool ImportsOnlyOneECG()
    {
        return GetApplicationSetting("ImportsOnlyOneECG", false, false);
    }

    public void UpdateImportOnlyOneECG(bool value)
    {
        SaveApplicationSetting("ImportsOnlyOneECG", value, false);
    }

    public string EmailAddress()
    {
        // Goes through the existing contact email pair rather than a key of its own.
        return GetContactEmail();
    }

    public void UpdateEmailAddress(string value)
    {
        SetContactEmail(value);
    }

    #endregion

    #region DefibSettingsForm

    public ConnectAction GetConnectAction()
    {
        // The connect action is kept by GetAnalysisMode/SetAnalysisMode, so changing it here also
        // changes what that pair returns.
        return GetAnalysisMode();
    }

    public void SetConnectAction(ConnectAction value)
    {
        SetAnalysisMode(value);
    }

    public int GetSerialBaudRate()
    {
        // The serial baud rate is kept by GetBaudRate/SetBaudRate, apart from the 115200-default
        // keys used by SettingsForm.
        return GetBaudRate();
    }

    public void SetSerialBaudRate(int value)
    {
        SetBaudRate(value);
    }

    /// <summary>The serial port's number n; it is stored as its name "COM&lt;n&gt;".</summary>
    public int GetSerialPort()
    {
        int port;
        // Substring(3) drops the first three characters, whatever they are, and parses the rest.
        // "COM4" gives 4 and "COM12" gives 12, while "COM" or "COMx" fail TryParse and give 1. The
        // stored name needs at least three characters, since Substring throws on a shorter one.
        return int.TryParse(GetPortName().Substring(3), out port) ? port : 1;
    }

    public void SetSerialPort(int value)
    {
        // SetSerialPort(4) stores "COM4", which GetSerialPort reads back as 4; the number is not
        // range-checked.
        SetPortName("COM" + value);
    }

    public int GetInfraredBaudRate()
    {
        // Kept apart from the serial baud rate above, so the two rates may differ.
        return GetApplicationSetting("InfraredBaudRate", 115200, false);
    }

    public void SetInfraredBaudRate(int value)
    {
        SaveApplicationSetting("InfraredBaudRate", value, false);
    }

    public bool GetEncryptEthernet()
    {
        return GetApplicationSetting("EncryptEthernet", false, false);
    }

    public void SetEncryptEthernet(bool value)
    {
        SaveApplicationSetting("EncryptEthernet", value, false);
    }

    public bool GetEncryptInfrared()
    {
        return GetApplicationSetting("EncryptInfrared", false, false);
    }

    public void SetEncryptInfrared(bool value)
    {
        SaveApplicationSetting("EncryptInfrared", value, false);
    }

    public string GetIpAddress()
    {
        return GetApplicationSetting("IpAddress", string.Empty, false);
    }

    public void SetIpAddress(string value)
    {
        SaveApplicationSetting("IpAddress", value, false);
    }

    public bool GetPasswordEnabled()
    {
        return GetApplicationSetting("PasswordEnabled", false, false);
    }

    public void SetPasswordEnabled(bool value)
    {
        SaveApplicationSetting("PasswordEnabled", value, false);
    }

    public string GetPassword()
    {
        // Same key and flag as the Password property, so this pair and that property read and
        // write one value.
        return GetApplicationSetting("Password", string.Empty, true);
    }

    public void SetPassword(string value)
    {
        SaveApplicationSetting("Password", value, true);
    }

    #endregion

    #region CaseEntryForm

    public string RunTitle()
    {
        // Each title reads an existing getter, so CaseEntryForm shows whatever that getter
        // returns; nothing in this region can change it.
        return GetRunNumber();
    }

    public string FirstNameTitle()
    {
        return GetFirstName();
    }

    public string LastNameTitle()
    {
        return GetLastName();
    }

    public string CaseIdTitle()
    {
        return GetCaseId();
    }

    public bool RunRequired()
    {
        // The four Required flags, for run, first name, last name and case id, read in that order
        // the existing getters GetIsLocked, GetIsVerified, GetIsExported and GetIsArchived.
        return GetIsLocked();
    }

    public bool FirstNameRequired()
    {
        return GetIsVerified();
    }

    public bool LastNameRequired()
    {
        return GetIsExported();
    }

    public bool CaseIdRequired()
    {
        return GetIsArchived();
    }

    public bool CaseIdChecksumRequired()
    {
        // This and DiscardCaseValue have no setter in this file, and both read false until a value
        // is saved under their keys.
        return GetApplicationSetting("CaseIdChecksumRequired", false, false);
    }

    public bool DiscardCaseValue()
    {
        return GetApplicationSetting("DiscardCaseValue", false, false);
    }

    /// <summary>The folder that retrieved cases are kept in.</summary>
    public string DirectoryRetriever()
    {
        // The default is built on every call, so until a folder is saved it follows
        // GetRecordsDirectory: a records folder of D:\Data gives D:\Data\Cases. C# evaluates the
        // argument before the helper runs, so GetRecordsDirectory is called even when a folder has
        // been saved. Nothing is created here; ChooseCases creates the folder when needed.
        return GetApplicationSetting("DirectoryRetriever", Path.Combine(GetRecordsDirectory(), "Cases"), false);
    }

    #endregion
}
