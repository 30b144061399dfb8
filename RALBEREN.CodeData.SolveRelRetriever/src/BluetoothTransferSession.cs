/*
 * Reads a file from a Bluetooth device. The user picks a device in a dialog, the session pairs
 * with it when the platform supports pairing, creates a virtual serial port for it, and hands that
 * port number to a transfer object that writes into a temporary file. ReadFile drives the whole
 * sequence: Connect fills the device, pairing-flag and port fields that the transfer uses, and
 * Disconnect undoes the pairing and port afterwards. Status text, completion and transfer progress
 * reach listeners through the ErrorNotifier base.
 */
using System;
using System.Text;
using BluetoothSDK;
using RALBEREN.CodeData.Resource;
using RALBEREN.CodeData.Transfer;
using RALBEREN.CodeData.Utils;
using System.Windows.Forms;
using System.Resources;

public sealed class BluetoothTransferSession : ErrorNotifier
{
	private int port;
	/// <summary>
	/// Null until Connect gets a selected device; Disconnect treats non-null as "something to tear
	/// down" and resets it, so later Disconnect calls do nothing.
	/// </summary>
	private Bluetooth.BTDEVICE device;
	/// <summary>
	/// Set by Connect from the platform's pairing capability; it decides both whether Connect pairs
	/// and whether Disconnect unpairs, keeping the two matched.
	/// </summary>
	private bool canPair;
	private readonly IBluetoothTransfer transfer;
	public BluetoothTransferSession(log4net.ILog logger) : base(logger)
	{
		this.transfer = new BluetoothTransfer();
		// Relays the transfer's progress to this session's progress listeners.
		this.transfer.Progress += new ProgressHandler(OnProgress);
	}
	public int GetPort()
	{
		return this.port;
	}
	~BluetoothTransferSession()
	{
		Disconnect();
	}
	public BTRESULT Connect()
	{
		BTRESULT result;
		try
		{
			this.canPair = (BluetoothSDK.Bluetooth.QueryCapability(BTCAPABILITY.BTCAP_SUPPORTS_PAIRING) == BTRESULT.BTE_OK);
			OnMessage(string.Format(StringLookup.Get(-2115044872), this.canPair.ToString()));
			// The dialog gets 15 when pairing is supported, otherwise 20.
			int timeout = this.canPair ? 15 : 20;
			BluetoothDeviceForm form = new BluetoothDeviceForm();
			form.SetDiscoveryTimeout(timeout);
			ErrorNotifier.Log.Debug(StringLookup.Get(-2115044953));
			// A cancelled dialog raises completion without an error and returns BTE_NOT_CONNECTED,
			// which makes ReadFile return null.
			if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				form.Dispose();
				OnCompleted();
				result = BTRESULT.BTE_NOT_CONNECTED;
			}
			else
			{
				this.device = form.GetSelectedDevice();
				form.Dispose();
				ErrorNotifier.Log.Debug(string.Format(Resources.SelectedDevice, this.device.Name));
				OnMessage(string.Format(Resources.SelectedDevice, this.device.Name));
				result = BTRESULT.BTE_OK;
				// result is already BTE_OK here, so without pairing support the port step runs
				// directly.
				if (this.canPair)
				{
					ErrorNotifier.Log.Debug(StringLookup.Get(-2115045043));
					result = BluetoothSDK.Bluetooth.PairDevice(this.device.Address, StringLookup.Get(-2115045092));
					OnMessage(string.Format(Resources.BluetoothPairDevice, this.device.Name, result.ToString()));
					ErrorNotifier.Log.Debug(string.Format(StringLookup.Get(-2115045116), result.ToString()));
				}
				if (result == BTRESULT.BTE_OK)
				{
					StringBuilder stringBuilder = new StringBuilder(6);
					ErrorNotifier.Log.Debug(StringLookup.Get(-2115045165));
					result = BluetoothSDK.Bluetooth.CreateSerialPort(this.device.Address, stringBuilder);
					ErrorNotifier.Log.Debug(string.Format(StringLookup.Get(-2115045126), result.ToString()));
					if (result == BTRESULT.BTE_OK)
					{
						OnMessage(string.Format(Resources.BluetoothCreateSerialPortXYZ, this.device.Name, stringBuilder, result.ToString()));
						string s = stringBuilder.ToString();
						// The first three characters of the returned port name are dropped and the
						// rest parsed; if the text were "COM7", port becomes 7. A non-numeric
						// remainder throws and ends in the catch below with BTE_FAIL.
						s = s.Remove(0, 3);
						this.port = int.Parse(s);
					}
					else
					{
						ErrorNotifier.Log.Debug(StringLookup.Get(-2115045237));
						// On port-creation failure the device is unpaired here, whatever canPair
						// holds.
						BluetoothSDK.Bluetooth.UnpairDevice(this.device.Address);
						string message = string.Format(Resources.BluetoothPortCreationError, BluetoothResultMessages.GetResultMessage(result));
						LogError(message);
					}
				}
				else
				{
					LogError(string.Format(Resources.BluetoothPairingError, BluetoothResultMessages.GetResultMessage(result)));
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception from the dialog, the SDK or the port parse is shown to the user and
			// mapped to BTE_FAIL.
			ShowError(Resources.BluetoothConnectError, ex);
			result = BTRESULT.BTE_FAIL;
		}
		return result;
	}
	public void CancelRead()
	{
		this.transfer.CancelRead();
	}
	public string ReadFile()
	{
		// ReadFile connects by itself; on failure Connect has already reported the error, so only
		// null is returned.
		if (this.Connect() == BTRESULT.BTE_OK)
		{
			try
			{
				string tempFileName = SafeFileOperations.GetTempFileName();
				OnMessage(Resources.BluetoothTransferAttempt);
				// Port and baud must be set before Read; the baud comes from the application
				// settings.
				this.transfer.Port = this.port;
				this.transfer.Baud = this.Settings.DeviceBitRate();
				this.transfer.Read(tempFileName);
				OnMessage(Resources.BluetoothTransferSuccess);
				return tempFileName;
			}
			catch (Exception ex)
			{
				ShowError(Resources.BluetoothTransferError, ex);
				return null;
			}
			finally
			{
				// Runs after success and failure alike, so pairing and port are removed after
				// every read that connected.
				Disconnect();
			}
		}
		return null;
	}
	public void Disconnect()
	{
		if (this.device != null)
		{
			if (this.canPair)
			{
				string message = string.Format(Resources.BluetoothUnpairFromX, this.device.Name);
				OnMessage(message);
				// Unpairs only when Connect paired, as recorded in canPair.
				BluetoothSDK.Bluetooth.UnpairDevice(this.device.Address);
			}
			OnMessage(string.Format(Resources.BluetoothRemovePortForX, this.device.Name));
			BluetoothSDK.Bluetooth.RemoveSerialPort(this.device.Address);
			this.device = null;
		}
	}
}
