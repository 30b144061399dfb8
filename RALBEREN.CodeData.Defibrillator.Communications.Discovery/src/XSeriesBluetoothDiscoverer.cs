/*
 * Finds nearby Bluetooth devices whose class is Health and whose RFCOMM service records carry one
 * fixed 128-bit UUID, and returns them as DeviceInfo entries. Discover resets a shared list,
 * starts an inquiry on a BluetoothComponent, then blocks for the search duration while progress
 * and completion events feed OnDevicesDiscovered. That handler filters devices, queries their
 * service records through HasXSeriesService, and adds new matches under a lock on the list.
 * DiscoverAsync runs Discover on the thread pool with a flag set that changes how the inquiry is
 * started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using RALBEREN.CodeData.Defibrillator.Communications.Shared;

namespace RALBEREN.CodeData.Defibrillator.Communications.Discovery
{
    public class XSeriesBluetoothDiscoverer : IDiscoverer
    {
        #region fields ...

        private readonly BluetoothClient bluetoothClient;
        private readonly BluetoothRadio bluetoothRadio;
        /// <summary>
        /// Static, so this flag and the list below are shared by every instance of the class.
        /// </summary>
        private static bool isAsyncDiscovery;
        private static List<DeviceInfo> discoveredDevices;
        /// <summary>
        /// Parsed once when the type loads; CheckRalberenXSeries compares 128-bit UUID attributes
        /// against it.
        /// </summary>
        private static readonly Guid xSeriesServiceId = Guid.Parse(i.al(-1594373767));

        #endregion

        #region constructors ...

        /// <summary>
        ///     Initializes a new instance of the <see cref="XSeriesBluetoothDiscoverer" /> class.
        /// </summary>
        public XSeriesBluetoothDiscoverer()
        {
            // If reading the primary radio or creating the client throws, the radio stays null,
            // and Discover then throws InvalidOperationException instead of searching.
            try
            {
                bluetoothRadio = BluetoothRadio.PrimaryRadio;

                bluetoothClient = new BluetoothClient();
            }
            catch (Exception)
            {
                bluetoothRadio = null;
            }
        }

        #endregion

        #region methods ...

        /// <summary>
        ///     Discovers available device on Bluetooth.
        /// </summary>
        /// <param name="searchDuration">Duration of search in milliseconds.</param>
        /// <returns>List of available devices.</returns>
        public IEnumerable<DeviceInfo> Discover(int searchDuration = 15000)
        {
            // The list is replaced before the radio check, so results from any earlier search are
            // dropped even when this call then fails.
            discoveredDevices = new List<DeviceInfo>();

            if (bluetoothRadio == null)
            {
                throw new InvalidOperationException(i.al(-1594373806));
            }

            var component = new BluetoothComponent(bluetoothClient);

            component.DiscoverDevicesProgress += (sender, args) => OnDevicesDiscovered(sender, args);

            component.DiscoverDevicesComplete += (sender, args) => OnDevicesDiscovered(sender, args);

            // When the flag is set, Discover is already running on a pool thread, so the inquiry
            // is started directly; otherwise it is started from a new Task.
            if (isAsyncDiscovery)
            {
                component.DiscoverDevicesAsync(int.MaxValue, true, true, true, false, bluetoothClient);
            }
            else
            {
                Task.Run(() => { component.DiscoverDevicesAsync(int.MaxValue, true, true, true, false, bluetoothClient); });
            }

            // The wait below is measured from here, so with the default 15000 the method returns
            // about 15 seconds later, whether or not the completion event has fired; zero or a
            // negative duration returns at once.
            var startTime = DateTime.Now;

            do
            {
            } while (startTime.AddMilliseconds(searchDuration) > DateTime.Now);

            // Returns a copy of the list as filled so far, since late events still add to it.
            lock (discoveredDevices)
            {
                return discoveredDevices.ToList();
            }
        }

        /// <summary>
        ///     Discovers available device on Bluetooth.
        /// </summary>
        /// <param name="searchDuration">Duration of search in milliseconds.</param>
        /// <returns>List of available devices.</returns>
        public async Task<IEnumerable<DeviceInfo>> DiscoverAsync(int searchDuration = 15000)
        {
            // Discover reads this flag to choose how it starts discovery; it is cleared even when
            // Discover throws.
            isAsyncDiscovery = true;

            try
            {
                // ConfigureAwait(false) lets the finally block and the return run without the
                // caller's synchronization context.
                return await Task.Run(() => Discover(searchDuration)).ConfigureAwait(false);
            }
            finally
            {
                isAsyncDiscovery = false;
            }
        }

        private void OnDevicesDiscovered(object sender, DiscoverDevicesEventArgs args)
        {
            // Progress and completion events can report the same device more than once, so
            // duplicates reach this handler and are filtered at the Contains check below.
            var healthDevices = args.Devices.Where(device => device.ClassOfDevice.MajorDevice == MajorDevice.Health);

            foreach (var device in healthDevices)
            {
                var deviceInfo = new DeviceInfo
                         {
                             Name = device.DeviceName,

                             DeviceCommunicationType = DeviceCommunicationType.Bluetooth,

                             Address = device.DeviceAddress.ToString()
                         };

                lock (discoveredDevices)
                {
                    // Contains is evaluated first, so a device already listed skips the
                    // service-record query; the query itself runs inside the lock, holding other
                    // handlers until it finishes.
                    if (discoveredDevices.Contains(deviceInfo) || !HasXSeriesService(device))
                    {
                        continue;
                    }

                    discoveredDevices.Add(deviceInfo);
                }
            }
        }

        private bool HasXSeriesService(BluetoothDeviceInfo device)
        {
            var found = false;

            var records = GetServiceRecords(device);

            foreach (var record in records)
            {
                var attributes = record.AttributeIds.Select(record.GetAttributeById);

                if (attributes.Any(attribute => CheckRalberenXSeries(attribute)))
                {
                    found = true;
                }
            }

            return found;
        }

        private IEnumerable<ServiceRecord> GetServiceRecords(BluetoothDeviceInfo device)
        {
            var records = new List<ServiceRecord>();

            try
            {
                // Any failure in the service query is swallowed and leaves the list empty, so an
                // unreachable device simply fails the UUID test.
                records = device.GetServiceRecords(BluetoothService.RFCommProtocol).ToList();
            }
            catch
            {
            }

            return records;
        }

        private bool CheckRalberenXSeries(ServiceAttribute attribute)
        {
            // The element type is checked first, so only 128-bit UUID elements are converted with
            // GetValueAsUuid and compared.
            return attribute.Value.ElementType == ElementType.Uuid128 && attribute.Value.GetValueAsUuid() == xSeriesServiceId;
        }

        #endregion
    }
}
