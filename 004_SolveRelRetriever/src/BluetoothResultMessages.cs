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
	public static string GetResultMessage(BTRESULT result)
	{
		switch (result)
		{
		case BTRESULT.ADAPTER_NOT_FOUND:
			return Resources.AdapterNotFound;
		case BTRESULT.ALREADY_CONNECTED:
			return Resources.AlreadyConnected;
		case BTRESULT.INITIALIZED_ERROR:
			return Resources.AlreadyInitialized;
		case BTRESULT.ALREADY_PAIRED:
			return Resources.AlreadyPaired;
		case BTRESULT.BT_UNAVAILABLE:
			return Resources.BluetoothUnavailable;
		case BTRESULT.CONFIGURATION_NOT_FOUND:
			return Resources.ConfigurationNotFound;
		case BTRESULT.CONNECTION_REJECTED:
			return Resources.ConnectionRejected;
		case BTRESULT.NO_DEVICES_FOUND:
			return Resources.DeviceNotFound;
		case BTRESULT.OPERATION_FAILED:
			return Resources.OperationFailed;
		case BTRESULT.INSUFFICIENT_MEMORY:
			return Resources.InsufficientMemory;
		case BTRESULT.INVALID_ARGUMENT:
			return Resources.InvalidArgument;
		case BTRESULT.ALL_SERIAL_PORTS_OPEN:
			return Resources.NoEmptyPort;
		case BTRESULT.NOT_CONNECTED:
			return Resources.NotConnected;
		case BTRESULT.UNINITIALIZED:
			return Resources.NotInitialized;
		case BTRESULT.NOT_SUPPORTED:
			return Resources.OperationNotSupported;
		case BTRESULT.SUCCESS:
			return Resources.Ok;
		case BTRESULT.AUTHENTICATION_FAILED:
			return Resources.SecurityFailed;
		case BTRESULT.SERVICE_NOT_FOUND:
			return Resources.ServiceNotFound;
		case BTRESULT.TIMEOUT:
			return Resources.OperationTimedOut;
		}
		// Any code not listed, including values added to the enum later, falls back to a generic
		// message.
		return Resources.UnknownErrorOccurred;
	}
}
