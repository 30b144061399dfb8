using System.Runtime.InteropServices;
using System.Text;

namespace BluetoothSDK {
 /// <summary>
 /// Magic numbers for QueryCapability
 /// </summary>
 public enum BTCAPABILITY {
  /// <summary>
  /// These are bit values passed unchanged to QueryCapability. Keep them as distinct single bits.
  /// </summary>
  BTCAP_MULTIPLE_CONNECTIONS = 0x00000001,
  BTCAP_SUPPORTS_PAIRING = 0x00000002
 }

 /// <summary>
 /// Magic numbers for GetParameter and SetParameter
 /// </summary>
 public enum BTPARAMETER {
  /// <summary>
  /// The parameter number is passed as-is to GetParameter and SetParameter, so the values must
  /// match the native numbering. Each setting is exchanged through a single uint whose byte count
  /// travels alongside it.
  /// </summary>
  BTPARM_DEBUG = 0,
  BTPARM_PAIR_TIMEOUT = 1,
  BTPARM_CONNECT_SERIAL_TIMEOUT = 2,
  BTPARM_LINK_MONITOR_INTERVAL = 3,
  BTPARM_CHECK_NAME_TIMEOUT = 4
 }

 /// <summary>
 /// Status codes for API functions
 /// </summary>
 public enum BTRESULT {
  /// <summary>
  /// These values are returned straight from the native library through the BTRESULT return type.
  /// Each number must stay equal to the native status code, so entries cannot be renumbered or
  /// reordered. Any code outside this list still arrives as an unnamed enum value.
  /// </summary>
  BTE_OK = 0,
  BTE_FAIL = 1,
  BTE_UNKNOWN_ERROR = 2,
  BTE_INVALID_ARGUMENT = 3,
  BTE_INSUFFICIENT_MEMORY = 4,
  BTE_NOT_SUPPORTED = 5,
  BTE_TIMEOUT = 6,
  BTE_NOT_INITIALIZED = 7,
  BTE_ALREADY_INITIALIZED = 8,
  BTE_CONFIG_NOT_FOUND = 9,
  BTE_ADAPTER_NOT_FOUND = 10,
  BTE_BLUETOOTH_UNAVAILABLE = 11,
  BTE_DEVICE_NOT_FOUND = 12,
  BTE_ALREADY_PAIRED = 13,
  BTE_SERVICE_NOT_FOUND = 14,
  BTE_CONNECTION_REJECTED = 15,
  BTE_SECURITY_FAILED = 16,
  BTE_ALREADY_CONNECTED = 17,
  BTE_NOT_CONNECTED = 18,
  BTE_NO_EMPTY_PORT = 19
 }

 /// <summary>
 /// All members are static P/Invoke entry points or helpers. The private constructor stops
 /// instances from being created. Every native call reports its outcome as a BTRESULT rather than
 /// by throwing, so callers must check for BTE_OK themselves.
 /// </summary>
 public class Bluetooth {

  /// <summary>
  /// These lengths feed the SizeConst values in BTDEVICE, so they must stay equal to the native
  /// field widths. BTADDR2STR also reads exactly six bytes, matching BTADDR_LEN.
  /// </summary>
  private const int BTADDR_LEN = 6;
  private const int BTNAME_LEN = 248;
  private const int BTDEVCLASS_LEN = 3;

  /// <summary>
  /// Intentionally empty; it exists only to block instantiation.
  /// </summary>
  private Bluetooth() {
  }

  #region Bluetooth original functions

  /// <summary>
  /// The Startup function begins Bluetooth functionality.
  /// </summary>
  /// <remarks>
  /// The Startup function starts Bluetooth system. The function turns on the Bluetooth
  /// radio and enables transmission and reception via the Bluetooth antenna at 
  /// 2.4GHz frequency.
  /// 
  /// Data transmission or process must not be done before calling the Startup function.
  /// 
  /// If the Windows XP Embedded Bluetooth stack service is not started, the Startup
  /// function starts the service.  When the first reference count of the service is
  /// generated, all enabled devices that have Bluetooth interface turning on are detected.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="Startup", SetLastError=true)]
  public static extern BTRESULT Startup();

  /// <summary>
  /// The Shutdown function represents end of Bluetooth functionality use.
  /// </summary>
  /// <remarks>
  /// When the Shutdown function is executed, if no processes use the Bluetooth service 
  /// (no reference count), the service is stopped.
  /// 
  /// The Shutdown function represents end of Bluetooth functionality use.
  /// 
  /// All enabled Bluetooth interfaces become off.
  /// 
  /// No processes may use the Bluetooth service after the Shutdown function is executed
  /// (This means that the Bluetooth service is stopped).
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="Shutdown", SetLastError=true)]
  public static extern BTRESULT Shutdown();

  /// <summary>
  /// The QueryCapability function judges if the Bluetooth function is available.
  /// </summary>
  /// <remarks>
  /// The QueryCapability function judges if the Bluetooth function is available.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="QueryCapability", SetLastError=true)]
  public static extern BTRESULT QueryCapability(BTCAPABILITY nCapability);

  /// <summary>
  /// The GetParameter function gets setup value of Bluetooth stack service.
  /// </summary>
  /// <remarks>
  /// The GetParameter function gets the values in the value field for Bluetooth section
  /// of registry. The value field is created in the following registry when the Bluetooth
  /// stack service is installed.
  /// 
  /// HKEY_LOCAL_MACHINE\Software\Microsoft\Bluetooth
  /// 
  /// Detailed value field structure is specified for each BTPARAMETER value.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="GetParameter", SetLastError=true)]
  public static extern BTRESULT GetParameter(BTPARAMETER nParam, ref uint lpValue, ref uint lpcbValue);
  
  /// <summary>
  /// The SetParameter function sets the setup value of Bluetooth stack service.
  /// </summary>
  /// <remarks>
  /// The SetParameter function sets the values in the value field for Bluetooth
  /// section of registry. The value field is created in the following
  /// registry when Bluetooth stack service is installed.
  /// 
  /// HKEY_LOCAL_MACHINE\Software\Microsoft\Bluetooth
  /// 
  /// Detailed value field structure is specified for each BTPARAMETER value.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="SetParameter", SetLastError=true)]
  public static extern BTRESULT SetParameter(BTPARAMETER nParam, ref uint lpValue, uint cbValue);

  /// <summary>
  /// The IsBluetoothReady function indicates whether Bluetooth system is
  /// in normal state or not.
  /// </summary>
  /// <remarks>
  /// IsBluetoothReady returns whether Bluetooth system is in normal state or not.
  /// 
  /// IsBluetoothReady is important not to use any BTM function until Bluetooth system
  /// is in normal state.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="IsBluetoothReady", SetLastError=true)]
  public static extern BTRESULT IsBluetoothReady();

  /// <summary>
  /// The DeviceDiscovery function searches for other Bluetooth radios in range.
  /// </summary>
  /// <remarks>
  /// DeviceDiscovery searches for other Bluetooth radios in the Bluetooth service
  /// range. This process is done by sending data in range.
  /// 
  /// When DeviceDiscovery function is executed, the DISCOVERING state for Bluetooth
  /// radio is on. Because all Bluetooth operations, except inquiry are invalidated
  /// with Bluetooth radio during inquiry, all Bluetooth related functions return
  /// BTE_BLUETOOTH_UNAVAILABLE.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="DeviceDiscovery", SetLastError=true)]
  public static extern BTRESULT DeviceDiscovery(int nTimeout);

  /// <summary>
  /// The GetFirstDevice function retrieves the first radio in the device table.
  /// </summary>
  /// <remarks>
  /// The GetFirstDevice must be called before calling GetNextDevice function
  /// after a discovery operation.
  /// 
  /// The caller uses the Address in the BTDEVICE structure for pairing and other
  /// Bluetooth operations. In this case, after pairing, the Paired variable in
  /// the BTDEVICE structure gets set to TRUE.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="GetFirstDevice", SetLastError=true)]
  public static extern BTRESULT GetFirstDevice([In, Out] BTDEVICE lpDevice);

  /// <summary>
  /// The GetNextDevice function retrieves the next Bluetooth radio of the previous
  /// instance which HCI_Inquiry gets.
  /// </summary>
  /// <remarks>
  /// This function must be called after calling GetFirstDevice. When it is called,
  /// the next Bluetooth radio is updated in the radio table.
  /// 
  /// The caller uses the Address in the BTDEVICE structure for pairing and other 
  /// Bluetooth operations. In such a case, after pairing, the Paired variable in the 
  /// BTDEVICE structure gets set to TRUE.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="GetNextDevice", SetLastError=true)]
  public static extern BTRESULT GetNextDevice([In, Out] BTDEVICE lpDevice);
 
  /// <summary>
  /// The GetDevice function is used to get the specified Bluetooth MAC address
  /// device information.
  /// </summary>
  /// <remarks>
  /// The GetDevice function gets data of Bluetooth radio belonging specified MAC
  /// address from radio table.
  /// 
  /// If this function is called while executing the DeviceDiscovery function,
  /// BTE_BLUETOOTH_UNAVAILABLE is returned as the function return value because all
  /// other process than the Inquiry is cannot be carried out during Inquiry operation.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="GetDevice", SetLastError=true)]
  public static extern BTRESULT GetDevice(
   byte[] btaAddr,
   [In, Out]
   BTDEVICE lpDevice);
 
  /// <summary>
  /// The PairDevice function is used to perform pairing with the specified
  /// Bluetooth MAC address device.
  /// </summary>
  /// <remarks>
  /// The PairDevice function performs pairing using the specified MAC address.
  /// To delete paired status, UnpairDevice must be called.
  /// 
  /// When starting Bluetooth functions, the client may receive BTE_ALREADY_PAIRED
  /// because of the imperfection of the paired device database as a result of shutting
  /// down the system abnormally the previous time.
  /// This case, this problem can be solved by calling the UnpairDevice function.
  /// 
  /// UnpairDevice must be called at the last if the client want to remove the
  /// pairing status.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="PairDevice", SetLastError=true, CharSet=CharSet.Ansi)]
  public static extern BTRESULT PairDevice(
   byte[] btaAddr,
   string lpszPassKey);
 
  /// <summary>
  /// The UnpairDevice function removes the specified pairing from paired device database.
  /// </summary>
  /// <remarks>
  /// The UnpairDevice function removes the specified pairing from paired device database.
  /// </remarks>
  [DllImport("BluetoothManager.dll", EntryPoint="UnpairDevice", SetLastError=true)]
  public static extern BTRESULT UnpairDevice(
   byte[] btaAddr);
   
  /// <summary>
  /// The CreateSerialPort function creates a serial port for the specified paired device.
  /// </summary>
  [DllImport("BluetoothManager.dll", EntryPoint="CreateSerialPort", SetLastError=true, CharSet=CharSet.Ansi)]
  public static extern BTRESULT CreateSerialPort(
   byte[] btaAddr,
   StringBuilder lpszResultPort);
   
  /// <summary>
  /// The RemoveSerialPort function destroys the specified serial port.
  /// </summary>
  [DllImport("BluetoothManager.dll", EntryPoint="RemoveSerialPort", SetLastError=true)]
  public static extern BTRESULT RemoveSerialPort(
   byte[] btaAddr);

  #endregion
  #region Tool Library functions
  
  /// <summary>
  /// BTADDR2STR converts BTADDR into string
  /// 
  /// Inputs
  /// 
  /// btaAddr - BTADDR
  /// 
  /// Outputs
  /// 
  /// a string that represents btaAddr
  /// 
  /// </summary>
  public static string BTADDR2STR(
   byte[] btaAddr){

    // The address needs at least six bytes, or an IndexOutOfRangeException is thrown, and null
    // throws. Only the first six bytes are used, in array order, each as two uppercase hex digits.
    // For example, {0x01,0x02,0x0A,0xFF,0x10,0x00} gives "01:02:0A:FF:10:00". The second half has
    // no trailing separator, so the result is always 17 characters.
    return string.Format("{0:X2}:{1:X2}:{2:X2}:", btaAddr[0],btaAddr[1],btaAddr[2]) 
         + string.Format("{0:X2}:{1:X2}:{2:X2}",  btaAddr[3],btaAddr[4],btaAddr[5]);
  }

  /// <summary>
  /// BTDEVCLASS2STR converts a BTDEVICE DeviceClass into string
  /// </summary>
  public static string BTDEVCLASS2STR(
   byte[] bdcDevClass){
    // This reads exactly three bytes, and every byte is followed by a colon, including the last.
    // For example, {0x0C,0x02,0x5A} gives "0C:02:5A:", which is 9 characters. Callers that parse
    // or compare this text depend on that trailing colon.
    return string.Format("{0:X2}:{1:X2}:{2:X2}:", bdcDevClass[0],bdcDevClass[1],bdcDevClass[2]);
  }
  
  #endregion

  /// <summary>
  /// BTDEVICE represents the information about a Bluetooth radio
  /// </summary>
  /// <remarks>
  /// 
  /// Of no special interest to the Bluetooth client are the DeviceClass
  /// variable, the Connected variable, and the Paired variable.
  /// 
  /// The BTDEVICE structure will be 2-byte aligned.
  /// 
  /// </remarks>
  [StructLayout(LayoutKind.Sequential, Pack=2, Size=268)]
  public class BTDEVICE {
   /// <summary>
   /// The array is preallocated at BTADDR_LEN because a ByValArray must match SizeConst when
   /// marshalled in. A shorter array assigned by a caller would not fill the fixed 6-byte slot.
   /// </summary>
   [MarshalAs(UnmanagedType.ByValArray, ArraySubType=UnmanagedType.U1, SizeConst=BTADDR_LEN)] 
   public byte[] Address = new byte[BTADDR_LEN];
   /// <summary>
   /// ByValTStr reserves exactly BTNAME_LEN characters inline. The class has no CharSet, so it
   /// defaults to Ansi and this is 248 bytes. The name starts as null and is only filled when a
   /// native call copies the struct back.
   /// </summary>
   [MarshalAs(UnmanagedType.ByValTStr, SizeConst=BTNAME_LEN)] 
   public string Name = null;
   /// <summary>
   /// DeviceClass occupies 3 raw bytes starting at offset 254. It is read by BTDEVCLASS2STR, which
   /// expects at least three elements.
   /// </summary>
   [MarshalAs(UnmanagedType.ByValArray, ArraySubType=UnmanagedType.U1, SizeConst=BTDEVCLASS_LEN)] 
   public byte[] DeviceClass = new byte[BTDEVCLASS_LEN];
   /// <summary>
   /// Neither bool has a MarshalAs attribute, so each marshals as a 4-byte Win32 BOOL, not one
   /// byte. The size arithmetic above depends on that width.
   /// </summary>
   public bool Connected;
   public bool Paired;
  };
 } 
}
