// Stand-in for InTheHand.Net (32feet), the Bluetooth API that 005's discoverer and 006's
// XSeriesBluetoothClient use; it is not served here. Only the members they call. Compiled into
// 006, which 005 references. The radio is always there; the environment says what it finds:
//   BLUETOOTH_DEVICES   devices a discovery finds, "Name=AA:BB:CC:DD:EE:FF;..." (all of class Health)
//   BLUETOOTH_SERVICES  128-bit service ids each device's RFCOMM record offers, "guid;guid"
//   BLUETOOTH_LINK      host:port a BluetoothClient connection reaches (the device stand-in, 127.0.0.1)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace InTheHand.Net
{
    public class BluetoothAddress
    {
        private readonly byte[] bytes;

        private BluetoothAddress(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static BluetoothAddress Parse(string address)
        {
            string hex = address.Replace(":", string.Empty);
            if (hex.Length != 12)
                throw new FormatException("Not a Bluetooth address: " + address);
            return new BluetoothAddress(Enumerable.Range(0, 6).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray());
        }

        public override string ToString()
        {
            return string.Join(":", bytes.Select(b => b.ToString("X2")));
        }
    }
}

namespace InTheHand.Net.Bluetooth
{
    public enum MajorDevice
    {
        Miscellaneous = 0,
        Health = 0x900,
    }

    public enum ElementType
    {
        Uuid128,
    }

    public class ClassOfDevice
    {
        public MajorDevice MajorDevice { get; internal set; }
    }

    public static class BluetoothService
    {
        public static readonly Guid RFCommProtocol = new Guid("00000003-0000-1000-8000-00805F9B34FB");
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }

    public class BluetoothRadio
    {
        /// <summary>
        /// This stub always has a radio; in 32feet, PrimaryRadio is null when the machine has no
        /// supported Bluetooth radio.
        /// </summary>
        public static BluetoothRadio PrimaryRadio { get; } = new BluetoothRadio();
    }

    public class ServiceElement
    {
        private readonly Guid uuid;

        internal ServiceElement(Guid uuid)
        {
            this.uuid = uuid;
        }

        public ElementType ElementType { get { return ElementType.Uuid128; } }

        public Guid GetValueAsUuid()
        {
            return uuid;
        }
    }

    public class ServiceAttribute
    {
        public ServiceElement Value { get; internal set; }
    }

    public class ServiceRecord
    {
        private readonly List<ServiceAttribute> attributes;

        internal ServiceRecord(IEnumerable<Guid> services)
        {
            attributes = services.Select(s => new ServiceAttribute { Value = new ServiceElement(s) }).ToList();
        }

        /// <summary>
        /// The ids here are positions 0, 1, ... into the list, not SDP attribute ids as in 32feet.
        /// </summary>
        public IList<int> AttributeIds { get { return Enumerable.Range(0, attributes.Count).ToList(); } }

        public ServiceAttribute GetAttributeById(int id)
        {
            return attributes[id];
        }
    }
}

namespace InTheHand.Net.Sockets
{
    using InTheHand.Net.Bluetooth;

    public class BluetoothDeviceInfo
    {
        public string DeviceName { get; internal set; }
        public BluetoothAddress DeviceAddress { get; internal set; }
        /// <summary>
        /// Fixed to Health for every device here, whereas 32feet reports the class the device
        /// gives.
        /// </summary>
        public ClassOfDevice ClassOfDevice { get; } = new ClassOfDevice { MajorDevice = MajorDevice.Health };

        public ServiceRecord[] GetServiceRecords(Guid protocol)
        {
            var services = (Environment.GetEnvironmentVariable("BLUETOOTH_SERVICES") ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Guid.Parse);
            return protocol == BluetoothService.RFCommProtocol ? new[] { new ServiceRecord(services) } : new ServiceRecord[0];
        }
    }

    public class DiscoverDevicesEventArgs : EventArgs
    {
        public BluetoothDeviceInfo[] Devices { get; internal set; }
    }

    public class BluetoothClient : IDisposable
    {
        public Socket Client { get; private set; }

        /// <summary>Opens the link to the device; here a TCP connection to BLUETOOTH_LINK.</summary>
        public void Connect(BluetoothAddress address, Guid service)
        {
            // The address and service arguments are ignored; every client reaches the same
            // BLUETOOTH_LINK endpoint over TCP rather than RFCOMM.
            string[] link = (Environment.GetEnvironmentVariable("BLUETOOTH_LINK") ?? string.Empty).Split(':');
            if (link.Length != 2)
                throw new SocketException((int)SocketError.HostNotFound);
            var tcp = new TcpClient();
            tcp.Connect(link[0], int.Parse(link[1]));
            Client = tcp.Client;
        }

        public void Dispose()
        {
            if (Client != null)
                Client.Close();
        }
    }

    public class BluetoothComponent
    {
        public BluetoothComponent(BluetoothClient client)
        {
        }

        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesProgress;
        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesComplete;

        /// <summary>
        /// Only maxDevices is used; the other filters and state are ignored, and the devices come
        /// from BLUETOOTH_DEVICES.
        /// </summary>
        public void DiscoverDevicesAsync(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, object state)
        {
            var devices = (Environment.GetEnvironmentVariable("BLUETOOTH_DEVICES") ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(entry => entry.Split('='))
                .Select(parts => new BluetoothDeviceInfo { DeviceName = parts[0], DeviceAddress = BluetoothAddress.Parse(parts[1]) })
                .Take(maxDevices).ToArray();
            Task.Run(() =>
            {
                DiscoverDevicesProgress?.Invoke(this, new DiscoverDevicesEventArgs { Devices = devices });
                DiscoverDevicesComplete?.Invoke(this, new DiscoverDevicesEventArgs { Devices = devices });
            });
        }
    }
}
