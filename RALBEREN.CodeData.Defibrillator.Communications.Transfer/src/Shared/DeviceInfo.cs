namespace RALBEREN.CodeData.Defibrillator.Communications.Shared
{
    /// <summary>
    /// How a device is reached.
    /// </summary>
    public enum DeviceCommunicationType
    {
        Bluetooth,
        Http
    }

    /// <summary>
    /// A device found by a discoverer or typed in: its name, its address (a Bluetooth address, or
    /// host[:port] for Http) and how it is reached. Two infos are equal when all three are.
    /// </summary>
    public class DeviceInfo
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public DeviceCommunicationType DeviceCommunicationType { get; set; }

        public override bool Equals(object obj)
        {
            return obj is DeviceInfo other
                && Name == other.Name
                && Address == other.Address
                && DeviceCommunicationType == other.DeviceCommunicationType;
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() ^ (Address ?? string.Empty).GetHashCode() ^ (int)DeviceCommunicationType;
        }
    }
}
