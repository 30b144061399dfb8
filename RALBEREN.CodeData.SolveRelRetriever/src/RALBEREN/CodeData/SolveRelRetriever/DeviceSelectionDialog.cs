/*
 * Shows a dialog that starts a search for X Series Bluetooth devices once it appears, and lists
 * each device found so the user can pick one. Discovery runs asynchronously on the dialog's
 * thread. It replaces a placeholder line with the results, with a no-devices line or with a
 * failure line. OK stays disabled until a line is selected, and SelectedAddress then gives the
 * chosen device.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RALBEREN.CodeData.Defibrillator.Communications.Discovery;
using RALBEREN.CodeData.Resource;

namespace RALBEREN.CodeData.SolveRelRetriever
{
    /// <summary>A device to connect to: its name and its address as text.</summary>
    public sealed class DiscoveryAddressIPEndpoint
    {
        public string Name { get; set; }
        public string AddressAsString { get; set; }

        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, AddressAsString);
        }
    }

    /// <summary>Lists the X Series devices a discoverer finds and lets the user pick one.</summary>
    public sealed class DeviceSelectionDialog : SimpleDialog
    {
        private readonly ListBox devices = new ListBox();

        public DeviceSelectionDialog() : base(Resources.Discovering, new Size(360, 260))
        {
            SetContent(devices);
            OkButton.Enabled = false;
            // Placeholder text lines can be selected too; SelectedAddress then gives null, because
            // the item is not an endpoint.
            devices.SelectedIndexChanged += (sender, e) => OkButton.Enabled = devices.SelectedItem != null;
            Shown += (sender, e) => Discover();
        }

        public DiscoveryAddressIPEndpoint SelectedAddress
        {
            get { return devices.SelectedItem as DiscoveryAddressIPEndpoint; }
        }

        /// <summary>
        /// Each await resumes on the dialog's thread, so the list can be changed after it.
        /// </summary>
        private async void Discover()
        {
            devices.Items.Add(Resources.Discovering);
            try
            {
                IDiscoverer discoverer = CreateDiscoverer();
                var found = await discoverer.DiscoverAsync();
                devices.Items.Clear();
                // Each device becomes an endpoint item whose ToString gives the shown text, in the
                // form "Name (address)".
                devices.Items.AddRange(found.Select(d => (object)new DiscoveryAddressIPEndpoint { Name = d.Name, AddressAsString = d.Address }).ToArray());
                if (devices.Items.Count == 0)
                    devices.Items.Add(Resources.NoBluetoothDevicesFound);
            }
            catch (Exception ex)
            {
                // The dialog stays open, so that the user can still cancel it.
                devices.Items.Clear();
                devices.Items.Add(Resources.BluetoothDiscoveryFailed);
                MessageBox.Show(this, (ex.InnerException ?? ex).Message, Application.ProductName);
            }
        }

        private static IDiscoverer CreateDiscoverer()
        {
            return new XSeriesBluetoothDiscoverer();
        }
    }
}
