/*
 * Turns a Bluetooth SDK result code into a message from the resource table, so callers can show
 * the user why a Bluetooth operation succeeded or failed.
 */
using BluetoothSDK;
using RALBEREN.CodeData.Resource;

/// <summary>
/// Maps SDK result codes to localized text; never instantiated.
/// </summary>
public sealed class BluetoothResultMessages
{
	private BluetoothResultMessages()
	{
	}
	/// <summary>
	/// Each listed code returns exactly one resource string, and nothing is built from the enum's
	/// own name. For example, BTE_TIMEOUT gives Resources.OperationTimedOut.
	/// </summary>
	public static string GetResultMessage(BTRESULT result)
	{
		switch (result)
		{
		case BTRESULT.BTE_ADAPTER_NOT_FOUND:
			return Resources.AdapterNotFound;
		case BTRESULT.BTE_ALREADY_CONNECTED:
			return Resources.AlreadyConnected;
		case BTRESULT.BTE_ALREADY_INITIALIZED:
			return Resources.AlreadyInitialized;
		case BTRESULT.BTE_ALREADY_PAIRED:
			return Resources.AlreadyPaired;
		case BTRESULT.BTE_BLUETOOTH_UNAVAILABLE:
			return Resources.BluetoothUnavailable;
		case BTRESULT.BTE_CONFIG_NOT_FOUND:
			return Resources.ConfigurationNotFound;
		case BTRESULT.BTE_CONNECTION_REJECTED:
			return Resources.ConnectionRejected;
		case BTRESULT.BTE_DEVICE_NOT_FOUND:
			return Resources.DeviceNotFound;
		// BTE_FAIL is the SDK's generic failure and gets its own message, separate from the
		// fallback used for unlisted codes.
		case BTRESULT.BTE_FAIL:
			return Resources.OperationFailed;
		case BTRESULT.BTE_INSUFFICIENT_MEMORY:
			return Resources.InsufficientMemory;
		case BTRESULT.BTE_INVALID_ARGUMENT:
			return Resources.InvalidArgument;
		case BTRESULT.BTE_NO_EMPTY_PORT:
			return Resources.NoEmptyPort;
		case BTRESULT.BTE_NOT_CONNECTED:
			return Resources.NotConnected;
		case BTRESULT.BTE_NOT_INITIALIZED:
			return Resources.NotInitialized;
		case BTRESULT.BTE_NOT_SUPPORTED:
			return Resources.OperationNotSupported;
		// Success also maps to a message, so callers can report BTE_OK the same way as any error.
		case BTRESULT.BTE_OK:
			return Resources.Ok;
		case BTRESULT.BTE_SECURITY_FAILED:
			return Resources.SecurityFailed;
		case BTRESULT.BTE_SERVICE_NOT_FOUND:
			return Resources.ServiceNotFound;
		case BTRESULT.BTE_TIMEOUT:
			return Resources.OperationTimedOut;
		}
		// Any code not listed, including values added to the enum later, falls back to a generic
		// message.
		return Resources.UnknownErrorOccurred;
	}
}
