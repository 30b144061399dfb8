/*
 * Lets the user pick one wireless device from a discovery run. Load creates the device table, and
 * Shown, and later the Refresh button, run OpenSelectionOfDevices. That method starts discovery on
 * a background task while the UI thread keeps processing messages. It then walks the SDK's device
 * enumeration, copies each matching device into the table keyed by name, and lists the names.
 * Open, Cancel or a Yes to the single-device prompt set selectedDevice and DialogResult before
 * closing, and the caller reads the result through GetSelectedDevice.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using BluetoothSDK;
using BTDEVICE = BluetoothSDK.Bluetooth.BTDEVICE;
using log4net;
using RALBEREN.CodeData.Resource;

/// <summary>
/// Dialog that runs a wireless discovery when shown and lets the user pick one device whose name
/// starts with "RALBEREN". After an OK result, GetSelectedDevice returns the pick; after Cancel it
/// returns null.
/// </summary>
public sealed class BluetoothDeviceForm : Form
{
    private System.ComponentModel.Container instanceOfContainer;
    private System.Windows.Forms.ListBox lstDevices;
    private System.Windows.Forms.Button openButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button refreshButton;
    /// <summary>
    /// Devices from the last successful discovery, keyed by name so each name appears once and
    /// entries stay sorted. Its index order matches the list box order, which OpenBtn_Click relies
    /// on.
    /// </summary>
    private System.Collections.SortedList deviceList;
    private BTDEVICE selectedDevice;
    private log4net.ILog ilog;
    private log4net.ILog ilogInfo;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
    private int discoveryDuration;
    /// <summary>
    /// Checked by the discovery wait loop to stop waiting and close the dialog; reset to false at
    /// the start of each discovery run.
    /// </summary>
    private bool closeSelectDialog = false;

    public BluetoothDeviceForm()
    {
        InitializeComponent();

        ilog = LogManager.GetLogger(typeof(BluetoothDeviceForm));
        ilogInfo = LogManager.GetLogger("Info");
        // Discovery length passed to Bluetooth.DeviceDiscovery; callers may change it with
        // SetDiscoveryTimeout before the dialog is shown.
        discoveryDuration = 15;
    }

    /// <summary>
    /// Clean up any resources being used.
    ///</summary>
    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            if (instanceOfContainer != null)
                instanceOfContainer.Dispose();
        }
        base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify the contents
    /// of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BluetoothDeviceForm));
        this.lstDevices = new System.Windows.Forms.ListBox();
        this.openButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.refreshButton = new System.Windows.Forms.Button();
        this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        this.tableLayoutPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // lstDevices
        // 
        resources.ApplyResources(this.lstDevices, "lstDevices");
        this.lstDevices.Name = "lstDevices";
        this.tableLayoutPanel.SetRowSpan(this.lstDevices, 3);
        this.lstDevices.SelectedIndexChanged += new System.EventHandler(this.LstDevices_SelectedIndexChanged);
        // 
        // openButton
        // 
        resources.ApplyResources(this.openButton, "openButton");
        this.openButton.Name = "openButton";
        this.openButton.Click += new System.EventHandler(this.OpenBtn_Click);
        // 
        // cancelButton
        // 
        resources.ApplyResources(this.cancelButton, "cancelButton");
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Click += new System.EventHandler(this.CancelBtn_Click);
        // 
        // refreshButton
        // 
        resources.ApplyResources(this.refreshButton, "refreshButton");
        this.refreshButton.Name = "refreshButton";
        this.refreshButton.Click += new System.EventHandler(this.RefreshBtn_Click);
        // 
        // tableLayoutPanel
        // 
        resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
        this.tableLayoutPanel.Controls.Add(this.lstDevices, 0, 0);
        this.tableLayoutPanel.Controls.Add(this.refreshButton, 1, 2);
        this.tableLayoutPanel.Controls.Add(this.openButton, 1, 0);
        this.tableLayoutPanel.Controls.Add(this.cancelButton, 1, 1);
        this.tableLayoutPanel.Name = "tableLayoutPanel";
        // 
        // BluetoothDeviceForm
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.tableLayoutPanel);
        this.Name = "BluetoothDeviceSelect";
        this.Load += new System.EventHandler(this.FormSelectDevice_Load);
        this.Shown += new System.EventHandler(this.OpenSelectionOfDevices);
        this.tableLayoutPanel.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion

    public int GetDiscoveryTimeout()
    {
        return discoveryDuration;
    }

    public void SetDiscoveryTimeout(int discoveryDuration)
    {
        this.discoveryDuration = discoveryDuration;
    }

    private void FormSelectDevice_Load(object sender, System.EventArgs e)
    {
        try
        {
            // Open stays disabled until the list box has a selection.
            openButton.Enabled = false;
            // Created in Load because Load runs before Shown, so the table exists before the first
            // discovery uses it.
            deviceList = new SortedList();
        }
        catch (Exception ex)
        {
            ilog.Error(ex.ToString());
            MessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName);
            Close();
        }
    }

    private void RefreshBtn_Click(object sender, System.EventArgs e)
    {
        OpenSelectionOfDevices();
    }

    public BTDEVICE GetSelectedDevice()
    {
        return selectedDevice;
    }

    private BTDEVICE ConvertPairedDeviceToBTDEVICE(BTDEVICE dev)
    {
        // Copy the device's address, flags, class and name into a new BTDEVICE.
        BTDEVICE newDev = new BTDEVICE();
        dev.Address.CopyTo((Array)newDev.Address, 0);
        newDev.Connected = dev.Connected;
        newDev.DeviceClass = dev.DeviceClass;
        newDev.Name = dev.Name;
        newDev.Paired = dev.Paired;

        return newDev;
    }

    private void OpenBtn_Click(System.Object sender, System.EventArgs e)
    {
        try
        {
            // Maps the list box index to the table entry at the same position; this holds because
            // the list box is filled from GetValueList in key order. An index of -1 makes
            // GetByIndex throw, which the catch logs and shows before closing.
            selectedDevice = (BTDEVICE)deviceList.GetByIndex(lstDevices.SelectedIndex);
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            ilog.Error(ex.ToString());
            MessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName);
            Close();
        }
    }

    // Process the Cancel Button Click Event
    private void CancelBtn_Click(System.Object sender, System.EventArgs e)
    {
        try
        {
            selectedDevice = null;
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            ilog.Error(ex.ToString());
            MessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName);
            Close();
        }
    }

    private void LstDevices_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        try
        {
            // SelectedIndex is -1 when nothing is selected, for example after the list is cleared
            // for a new discovery, so Open stays disabled then.
            openButton.Enabled = (lstDevices.SelectedIndex > -1);
        }
        catch (Exception ex)
        {
            ilog.Error(ex.ToString());
            MessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName);
            Close();
        }
    }


    private void OpenSelectionOfDevices()
    {
        try
        {
            // Locks the dialog for the run: all three buttons are disabled, and the list box shows
            // only the placeholder item with selection turned off.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            openButton.Enabled = false;
            cancelButton.Enabled = false;
            refreshButton.Enabled = false;
            closeSelectDialog = false;
            lstDevices.Items.Clear();
            lstDevices.SelectionMode = System.Windows.Forms.SelectionMode.None;
            lstDevices.Items.Add(Resources.Discovering);
            BTRESULT result = Bluetooth.IsBluetoothReady();
            // Any nonzero result is shown as a message and ends the run. The finally block still
            // restores the cursor and re-enables Cancel and Refresh, so the user can retry.
            if (result != 0)
            {
                MessageBox.Show(BluetoothResultMessages.GetResultMessage(result), System.Windows.Forms.Application.ProductName);
                return;
            }

            bool bFinishedDevicePolling = false;
            // Discovery runs on a pool thread and writes result and the completion flag, both
            // captured locals that this method reads once the wait ends.
            Task.Factory.StartNew(() =>
            {
                result = Bluetooth.DeviceDiscovery(discoveryDuration);
                bFinishedDevicePolling = true;
            });
            // Meanwhile the UI thread processes pending messages every 50 ms so the dialog keeps
            // painting and responding. The loop ends when the task sets its flag or
            // closeSelectDialog becomes true.
            while (bFinishedDevicePolling == false && closeSelectDialog == false)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }

            if (closeSelectDialog)
            {
                Close();
                return;
            }
            ilogInfo.Info(string.Format(Resources.BluetoothDeviceDiscoveryXY, discoveryDuration.ToString(), result.ToString()));
            if (result == 0) // No error
            {
                deviceList.Clear();
                BTDEVICE device = new BTDEVICE();
                result = Bluetooth.GetFirstDevice(device);
                ilogInfo.Info(string.Format(Resources.BluetoothGetFirstDevice, result.ToString()));
                // Enumeration continues while each call returns 0; the first nonzero result ends
                // it, and that value is only logged.
                while (result == 0)
                {
                    // The prefix test is case-sensitive, so only names starting with the exact
                    // uppercase prefix are kept.
                    if (device.Name.StartsWith("RALBEREN"))
                    {
                        // One BTDEVICE instance is passed to every enumeration call and read again
                        // after each, so each match is copied into its own object before it is
                        // stored.
                        BTDEVICE tmp = ConvertPairedDeviceToBTDEVICE(device);
                        // SortedList.Add throws on an existing key, so an entry with the same name
                        // is removed first and the device enumerated last wins. Example: two
                        // devices both named X leave one entry holding the second one.
                        if (deviceList.Contains(tmp.Name))
                        {
                            deviceList.Remove(tmp.Name);
                            ilogInfo.Info(string.Format(Resources.RemovedXFromResultsSuperseded, tmp.Name));
                        }
                        deviceList.Add(tmp.Name,tmp);
                        ilogInfo.Info(string.Format(Resources.AddedDeviceXToResults, tmp.Name));
                    }
                    result = Bluetooth.GetNextDevice(device);
                    ilogInfo.Info(string.Format(Resources.BluetoothGetNextDevice, result.ToString()));            
                }
                
                lstDevices.Items.Clear();
                // Selection is turned back on only once the real names replace the placeholder;
                // names are added in the table's sorted key order.
                lstDevices.SelectionMode = System.Windows.Forms.SelectionMode.One;
                foreach (BTDEVICE btDevice in deviceList.GetValueList())
                {
                    lstDevices.Items.Add(btDevice.Name);
                }
                // With no devices the list stays empty and Open stays disabled. With two or more,
                // the user picks from the list.
                if (deviceList.Count == 0)
                {
                    MessageBox.Show(Resources.NoBluetoothDevicesFound, System.Windows.Forms.Application.ProductName);
                    return;
                }
                else if (deviceList.Count == 1)
                {
                    string deviceName = deviceList.GetKey(0).ToString();
                    // Yes accepts the only device and closes with OK. No returns and leaves it in
                    // the list for a manual pick or another Refresh.
                    if (MessageBox.Show(string.Format(Resources.OnlyDefibFoundWouldYouUseIt, deviceName), System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        selectedDevice = (BTDEVICE)deviceList.GetByIndex(0);
                        ilogInfo.Info(string.Format(Resources.OnlyDeviceChosen, deviceName));
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else
            {
                // The SDK result is turned into readable text, then logged and shown; the dialog
                // stays open for Refresh or Cancel.
                string msg = string.Format(Resources.BluetoothDiscoveryFailed, BluetoothResultMessages.GetResultMessage(result));
                ilog.Error(msg);
                MessageBox.Show(msg, System.Windows.Forms.Application.ProductName);
            }
        }
        catch (Exception ex)
        {
            ilog.Error(ex.ToString());
            MessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName);
            Close();
        }
        finally
        {
            // Open is not re-enabled here; it follows the list box selection through
            // LstDevices_SelectedIndexChanged.
            this.Cursor = System.Windows.Forms.Cursors.Default;
            cancelButton.Enabled = true;
            refreshButton.Enabled = true;
        }
    }

    private void OpenSelectionOfDevices(object sender, System.EventArgs e)
    {
        // Processes pending messages, such as painting the newly shown form, before the discovery
        // run starts.
        System.Windows.Forms.Application.DoEvents();
        OpenSelectionOfDevices();
    }
}
