namespace RALBEREN.CodeData.Resource {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("RALBEREN.CodeData.Resource.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access was denied..
        /// </summary>
        internal static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Bluetooth adapter was found..
        /// </summary>
        internal static string AdapterNotFound {
            get {
                return ResourceManager.GetString("AdapterNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added device {0} to the results..
        /// </summary>
        internal static string AddedDeviceXToResults {
            get {
                return ResourceManager.GetString("AddedDeviceXToResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device is already connected..
        /// </summary>
        internal static string AlreadyConnected {
            get {
                return ResourceManager.GetString("AlreadyConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bluetooth is already initialized..
        /// </summary>
        internal static string AlreadyInitialized {
            get {
                return ResourceManager.GetString("AlreadyInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device is already paired..
        /// </summary>
        internal static string AlreadyPaired {
            get {
                return ResourceManager.GetString("AlreadyPaired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SolveRel Retriever.
        /// </summary>
        internal static string ApplicationTitle {
            get {
                return ResourceManager.GetString("ApplicationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto relay is off.
        /// </summary>
        internal static string AutoRelayOff {
            get {
                return ResourceManager.GetString("AutoRelayOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto relay is on.
        /// </summary>
        internal static string AutoRelayOn {
            get {
                return ResourceManager.GetString("AutoRelayOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not connect to the device over Bluetooth..
        /// </summary>
        internal static string BluetoothConnectError {
            get {
                return ResourceManager.GetString("BluetoothConnectError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial port for {0}: {1} ({2}).
        /// </summary>
        internal static string BluetoothCreateSerialPortXYZ {
            get {
                return ResourceManager.GetString("BluetoothCreateSerialPortXYZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bluetooth discovery for {0} seconds: {1}.
        /// </summary>
        internal static string BluetoothDeviceDiscoveryXY {
            get {
                return ResourceManager.GetString("BluetoothDeviceDiscoveryXY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bluetooth device discovery failed..
        /// </summary>
        internal static string BluetoothDiscoveryFailed {
            get {
                return ResourceManager.GetString("BluetoothDiscoveryFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First discovered device: {0}.
        /// </summary>
        internal static string BluetoothGetFirstDevice {
            get {
                return ResourceManager.GetString("BluetoothGetFirstDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next discovered device: {0}.
        /// </summary>
        internal static string BluetoothGetNextDevice {
            get {
                return ResourceManager.GetString("BluetoothGetNextDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pairing with {0}: {1}.
        /// </summary>
        internal static string BluetoothPairDevice {
            get {
                return ResourceManager.GetString("BluetoothPairDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not pair with the device: {0}.
        /// </summary>
        internal static string BluetoothPairingError {
            get {
                return ResourceManager.GetString("BluetoothPairingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not create a serial port for the device: {0}.
        /// </summary>
        internal static string BluetoothPortCreationError {
            get {
                return ResourceManager.GetString("BluetoothPortCreationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing the serial port for {0}..
        /// </summary>
        internal static string BluetoothRemovePortForX {
            get {
                return ResourceManager.GetString("BluetoothRemovePortForX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Receiving the file from the device....
        /// </summary>
        internal static string BluetoothTransferAttempt {
            get {
                return ResourceManager.GetString("BluetoothTransferAttempt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file could not be received from the device..
        /// </summary>
        internal static string BluetoothTransferError {
            get {
                return ResourceManager.GetString("BluetoothTransferError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file was received..
        /// </summary>
        internal static string BluetoothTransferSuccess {
            get {
                return ResourceManager.GetString("BluetoothTransferSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bluetooth is not available..
        /// </summary>
        internal static string BluetoothUnavailable {
            get {
                return ResourceManager.GetString("BluetoothUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unpairing from {0}..
        /// </summary>
        internal static string BluetoothUnpairFromX {
            get {
                return ResourceManager.GetString("BluetoothUnpairFromX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Case ID.
        /// </summary>
        internal static string CaseId {
            get {
                return ResourceManager.GetString("CaseId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Bluetooth configuration was not found..
        /// </summary>
        internal static string ConfigurationNotFound {
            get {
                return ResourceManager.GetString("ConfigurationNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect defib.
        /// </summary>
        internal static string ConnectDefib {
            get {
                return ResourceManager.GetString("ConnectDefib", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting to X Series {0} at {1}....
        /// </summary>
        internal static string ConnectingXSeriesXatY {
            get {
                return ResourceManager.GetString("ConnectingXSeriesXatY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device rejected the connection..
        /// </summary>
        internal static string ConnectionRejected {
            get {
                return ResourceManager.GetString("ConnectionRejected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose the defibrillator type and how the Retriever reaches ....
        /// </summary>
        internal static string ConnectionSettingsHelp {
            get {
                return ResourceManager.GetString("ConnectionSettingsHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The case data was saved..
        /// </summary>
        internal static string DataEntrySuccessful {
            get {
                return ResourceManager.GetString("DataEntrySuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E Series / PCR Series 5.
        /// </summary>
        internal static string DefibTypeShortESeriesOrMSeries {
            get {
                return ResourceManager.GetString("DefibTypeShortESeriesOrMSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X Series.
        /// </summary>
        internal static string DefibTypeShortXSeries {
            get {
                return ResourceManager.GetString("DefibTypeShortXSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deselect all.
        /// </summary>
        internal static string DeselectAll {
            get {
                return ResourceManager.GetString("DeselectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device was not found..
        /// </summary>
        internal static string DeviceNotFound {
            get {
                return ResourceManager.GetString("DeviceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discard.
        /// </summary>
        internal static string Discard {
            get {
                return ResourceManager.GetString("Discard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discarded.
        /// </summary>
        internal static string Discarded {
            get {
                return ResourceManager.GetString("Discarded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discarding {0}.
        /// </summary>
        internal static string Discarding {
            get {
                return ResourceManager.GetString("Discarding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect defib.
        /// </summary>
        internal static string DisconnectDefib {
            get {
                return ResourceManager.GetString("DisconnectDefib", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discovering devices....
        /// </summary>
        internal static string Discovering {
            get {
                return ResourceManager.GetString("Discovering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading 12-leads: {0}%.
        /// </summary>
        internal static string DownloadTwelveLeadsProgress {
            get {
                return ResourceManager.GetString("DownloadTwelveLeadsProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a caption..
        /// </summary>
        internal static string EnterACaption {
            get {
                return ResourceManager.GetString("EnterACaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First Name.
        /// </summary>
        internal static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No flash card reader was detected..
        /// </summary>
        internal static string FlashCardAutoDetectionFailed {
            get {
                return ResourceManager.GetString("FlashCardAutoDetectionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert a flash card into the reader, then press OK..
        /// </summary>
        internal static string FlashCardAutoDetectionRequirements {
            get {
                return ResourceManager.GetString("FlashCardAutoDetectionRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The flash card reader was detected..
        /// </summary>
        internal static string FlashCardAutoDetectionSucceeded {
            get {
                return ResourceManager.GetString("FlashCardAutoDetectionSucceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floppy disk.
        /// </summary>
        internal static string Floppy {
            get {
                return ResourceManager.GetString("Floppy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get 12-lead catalog.
        /// </summary>
        internal static string Get12LeadCatalog {
            get {
                return ResourceManager.GetString("Get12LeadCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is not enough memory..
        /// </summary>
        internal static string InsufficientMemory {
            get {
                return ResourceManager.GetString("InsufficientMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An argument was not valid..
        /// </summary>
        internal static string InvalidArgument {
            get {
                return ResourceManager.GetString("InvalidArgument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The distribution list is not one of yours..
        /// </summary>
        internal static string InvalidDistributionList {
            get {
                return ResourceManager.GetString("InvalidDistributionList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a valid IP address..
        /// </summary>
        internal static string InvalidIPAddress {
            get {
                return ResourceManager.GetString("InvalidIPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Name.
        /// </summary>
        internal static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cases.
        /// </summary>
        internal static string MenuCases {
            get {
                return ResourceManager.GetString("MenuCases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defibrillator settings....
        /// </summary>
        internal static string MenuDefibSettings {
            get {
                return ResourceManager.GetString("MenuDefibSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter case data....
        /// </summary>
        internal static string MenuEnterCaseData {
            get {
                return ResourceManager.GetString("MenuEnterCaseData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings....
        /// </summary>
        internal static string MenuGeneralSettings {
            get {
                return ResourceManager.GetString("MenuGeneralSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network settings....
        /// </summary>
        internal static string MenuNetworkSettings {
            get {
                return ResourceManager.GetString("MenuNetworkSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieve over Bluetooth....
        /// </summary>
        internal static string MenuRetrieveBluetooth {
            get {
                return ResourceManager.GetString("MenuRetrieveBluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieve from X Series....
        /// </summary>
        internal static string MenuRetrieveXSeries {
            get {
                return ResourceManager.GetString("MenuRetrieveXSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        internal static string MenuSettings {
            get {
                return ResourceManager.GetString("MenuSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set a destination before auto relay can send reports..
        /// </summary>
        internal static string MessageBoxNoDestination {
            get {
                return ResourceManager.GetString("MessageBoxNoDestination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set a destination first..
        /// </summary>
        internal static string MessageBoxSetDestination {
            get {
                return ResourceManager.GetString("MessageBoxSetDestination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Middle Name.
        /// </summary>
        internal static string MiddleName {
            get {
                return ResourceManager.GetString("MiddleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Bluetooth devices were found..
        /// </summary>
        internal static string NoBluetoothDevicesFound {
            get {
                return ResourceManager.GetString("NoBluetoothDevicesFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No distribution lists are available..
        /// </summary>
        internal static string NoDistributionLists {
            get {
                return ResourceManager.GetString("NoDistributionLists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All serial ports are in use..
        /// </summary>
        internal static string NoEmptyPort {
            get {
                return ResourceManager.GetString("NoEmptyPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no new 12-leads..
        /// </summary>
        internal static string NoNew12Leads {
            get {
                return ResourceManager.GetString("NoNew12Leads", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device is not connected..
        /// </summary>
        internal static string NotConnected {
            get {
                return ResourceManager.GetString("NotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bluetooth is not initialized..
        /// </summary>
        internal static string NotInitialized {
            get {
                return ResourceManager.GetString("NotInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only {0} was found. Would you like to use it?.
        /// </summary>
        internal static string OnlyDefibFoundWouldYouUseIt {
            get {
                return ResourceManager.GetString("OnlyDefibFoundWouldYouUseIt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is the only device and was chosen..
        /// </summary>
        internal static string OnlyDeviceChosen {
            get {
                return ResourceManager.GetString("OnlyDeviceChosen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The operation failed..
        /// </summary>
        internal static string OperationFailed {
            get {
                return ResourceManager.GetString("OperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The operation is not supported..
        /// </summary>
        internal static string OperationNotSupported {
            get {
                return ResourceManager.GetString("OperationNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The operation timed out..
        /// </summary>
        internal static string OperationTimedOut {
            get {
                return ResourceManager.GetString("OperationTimedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A password is required and both entries must match..
        /// </summary>
        internal static string PasswordRequiredAndMustMatch {
            get {
                return ResourceManager.GetString("PasswordRequiredAndMustMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Patient.
        /// </summary>
        internal static string PatientCaption {
            get {
                return ResourceManager.GetString("PatientCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Patient ID.
        /// </summary>
        internal static string PatientIdCaption {
            get {
                return ResourceManager.GetString("PatientIdCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready.
        /// </summary>
        internal static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removable disk.
        /// </summary>
        internal static string RemovableDisk {
            get {
                return ResourceManager.GetString("RemovableDisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removed {0} from the results; a newer entry replaces it..
        /// </summary>
        internal static string RemovedXFromResultsSuperseded {
            get {
                return ResourceManager.GetString("RemovedXFromResultsSuperseded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required fields are not completed: {0}.
        /// </summary>
        internal static string RequiredFieldsNotCompleted {
            get {
                return ResourceManager.GetString("RequiredFieldsNotCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line {0}: {1}.
        /// </summary>
        internal static string RetrieverDataEntryErrorLine {
            get {
                return ResourceManager.GetString("RetrieverDataEntryErrorLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieving the 12-lead catalog: {0}%.
        /// </summary>
        internal static string Retrieving12LeadCatalog {
            get {
                return ResourceManager.GetString("Retrieving12LeadCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run Number.
        /// </summary>
        internal static string RunNumber {
            get {
                return ResourceManager.GetString("RunNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bluetooth security failed..
        /// </summary>
        internal static string SecurityFailed {
            get {
                return ResourceManager.GetString("SecurityFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a destination folder..
        /// </summary>
        internal static string SelectADestinationFolder {
            get {
                return ResourceManager.GetString("SelectADestinationFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select all.
        /// </summary>
        internal static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected device {0}..
        /// </summary>
        internal static string SelectedDevice {
            get {
                return ResourceManager.GetString("SelectedDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The service was not found on the device..
        /// </summary>
        internal static string ServiceNotFound {
            get {
                return ResourceManager.GetString("ServiceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some fields are missing or not valid..
        /// </summary>
        internal static string SomeFieldsRequireMissingOrValidData {
            get {
                return ResourceManager.GetString("SomeFieldsRequireMissingOrValidData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submitting 12-lead {0} of {1}....
        /// </summary>
        internal static string Submitting12LeadXofY {
            get {
                return ResourceManager.GetString("Submitting12LeadXofY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unknown error occurred..
        /// </summary>
        internal static string UnknownErrorOccurred {
            get {
                return ResourceManager.GetString("UnknownErrorOccurred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a valid e-mail address..
        /// </summary>
        internal static string ValidEmailAddressRequired {
            get {
                return ResourceManager.GetString("ValidEmailAddressRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking the distribution list....
        /// </summary>
        internal static string ValidatingDistributionList {
            get {
                return ResourceManager.GetString("ValidatingDistributionList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} items failed..
        /// </summary>
        internal static string XItemsFailed {
            get {
                return ResourceManager.GetString("XItemsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X Series (static IP).
        /// </summary>
        internal static string XSeriesStaticIP {
            get {
                return ResourceManager.GetString("XSeriesStaticIP", resourceCulture);
            }
        }
    }
}
